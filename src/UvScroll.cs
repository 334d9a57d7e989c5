using UnityEngine;

/// <summary>
/// Scrolls the texture of the object's material over time.
/// </summary>
public class UvScroll : MonoBehaviour {

	public Vector2 speed = new Vector2(0.02f, 0.02f);
	Material mat;

	void Start(){
		mat = GetComponent<MeshRenderer>().material;
	}

	void Update(){
		mat.mainTextureOffset = new Vector2(Mathf.Repeat(Time.time * speed.x, 1f), Mathf.Repeat(Time.time * speed.y, 1f));
	}
}
