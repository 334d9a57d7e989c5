/*
 * Three independent MonoBehaviours animate whatever object they sit on: one pulses a material's
 * reflect colour toward a target, one applies a rotation or scale wobble chosen by a string, and
 * one swaps the MeshFilter mesh through a list of Resources paths on a fixed timer. Each keeps its
 * own timer or reads Time.time and shares no state with the others. NetworkManager's button
 * highlighting calls freezeMe to pause and resume the wobble.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimGlow : MonoBehaviour
{
	Material mat;
	Color32 glowCol;
	public Color32 targetCol;
	
	float sinWave = 1;
	public float sinSpeed = 4;
	
	void Start(){
		glowCol = GetComponent<MeshRenderer>().material.GetColor("_ReflectColor");
		mat = GetComponent<MeshRenderer>().material;
		mat.SetColor("_ReflectColor",glowCol);
	}
	void Update(){
		// Color32.Lerp clamps t to 0..1, so the negative half of the sine holds the start colour;
		// with sinSpeed 4 a full cycle lasts about 1.57 s.
		Color32 temp = Color32.Lerp(glowCol,targetCol, Mathf.Sin(Time.time*sinSpeed)*sinWave);
		mat.SetColor("_ReflectColor",temp);
	}
	
}


public class AnimNoise : MonoBehaviour{
	
	public string type = "Rotate";
	
	Vector3 baseRot;
	Vector3 baseScale;
	public bool freeze;
	
	void Awake(){
		// Captured once so the offset modes add to the authored pose instead of compounding frame
		// after frame.
		baseRot = transform.localRotation.eulerAngles;
		baseScale = transform.localScale;
	}
	void Update(){
		if(!freeze){
		if(type == "Wiggle"){
			transform.localRotation = Quaternion.Euler(0, Mathf.Sin(Time.time*50)*5, 0);
		}
		if(type == "Rotate"){
			transform.Rotate(0,-200 * Time.deltaTime,0);
		}
		if(type == "RotateSlow"){
			transform.Rotate(0,-50 * Time.deltaTime,0);
		}
		if(type == "Rotate Left Right"){
			// Only the yaw swings, by up to 15 degrees either side of the starting yaw, keeping
			// the current pitch and roll.
			transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x,baseRot.y + Mathf.Sin(Time.time*2)*15, transform.localRotation.eulerAngles.z);
		}
		if(type == "WiggleStop"){
			transform.localRotation = Quaternion.Euler(0, Mathf.Sin(Time.time*50)*5, 0);
			// Invoke is scheduled again every frame until the component is removed; the first call
			// fires about 0.2 s after the wiggle begins.
			Invoke("destroyMe",0.2f);
		}
		if(type == "Grow"){
			float size = Mathf.Sin(Time.time*2)*0.05f;
			transform.localScale = baseScale + new Vector3(0,size,0);
		}
		if(type == "LogoGrowA"){
			float size = Mathf.Sin(Time.time*5)*0.35f;
			transform.localScale = baseScale + new Vector3(0,0,size);
		}
		if(type == "LogoGrowB"){
			float size = Mathf.Sin(Time.time*8)*0.4f;
			transform.localScale = baseScale + new Vector3(0,0,size);
		}
		if(type == "LogoGrowC"){
			float size = Mathf.Sin(Time.time*3)*0.2f;
			transform.localScale = baseScale + new Vector3(size,0,0);
		}
		if(type == "FontGrow"){
			transform.localScale = new Vector3(1 + Mathf.Sin(Time.time*2)*0.05f,1 + Mathf.Sin(Time.time*2)*0.2f,1);
		}
		if(type == "FontGrowFast"){
			transform.localScale = new Vector3(1,1 + Mathf.Sin(Time.time*4)*0.15f,1);
		}
		}
	}
	
	void destroyMe(){
		transform.localRotation = Quaternion.Euler(0,0,0);
		Destroy(GetComponent<AnimNoise>());
	}
	
	/// <summary>
	/// Setting freeze stops every mode in Update; resetScale restores the scale captured in Awake
	/// but leaves rotation where it stopped.
	/// </summary>
	public void freezeMe(bool freeze, bool resetScale = false){
		this.freeze = freeze;
		if(resetScale){
			transform.localScale = baseScale;
		}
	}
}

public class AnimateFrames : MonoBehaviour{
	
	public float speed = 1;
	
	float timer;
	
	int counter = 0;
	public string directoryPath = System.String.Empty;
	public List<string> animList = new List<string>();
	public bool freeze;
	/// <summary>
	/// Inside FixedUpdate Time.deltaTime reads the fixed step, so speed is the number of seconds
	/// between mesh swaps, not a rate.
	/// </summary>
	void FixedUpdate(){

		if (!freeze) {
			timer += Time.deltaTime;
			if (timer >= speed) {
				    // Example: directoryPath "Units/" and entry "Walk1" load
				    // "Prefabs/Units/Walk1/Walk1"; directoryPath has to carry its own trailing
				    // slash.
				    transform.GetComponent<MeshFilter> ().mesh = Resources.Load<Mesh> ("Prefabs/" + directoryPath + animList [counter] + "/" + animList [counter]);
				    counter += 1;
					if(counter >= animList.Count){
				        counter = 0;
					}
				timer = 0;
			}
		}
	}

}
