/*
 * Fades the attached mesh's material colour back and forth between startVal and endVal, each fade
 * taking lerpTime (8) seconds and starting from the colour last shown.
 */
using UnityEngine;

public class BkgColorChanger : MonoBehaviour {

	private Material mat;

	private Color32 currentCol;
	private Color32 targetCol;

	private float timer;
	public Color32 startVal = new Color32(0,0,0,0);
	public Color32 endVal = new Color32(0,0,0,0);
	private float lerpTime = 8;
	private bool switchColor = true;
	// Use this for initialization
	void Start () {
		mat = GetComponent<MeshRenderer>().material;
		currentCol = startVal;
		targetCol = endVal;
		// Starting far past lerpTime makes the clamped lerp show endVal on the first frame and
		// immediately turn the fade back toward startVal.
		timer = 100;
	}
	
	// Update is called once per frame
	void Update () {
		Color32 lerpedColor = Color32.Lerp( currentCol, targetCol, timer/lerpTime );
		mat.color = lerpedColor;
		timer += Time.deltaTime;
		if(timer > lerpTime){
			currentCol = lerpedColor;
			if(switchColor){
				targetCol = startVal;
			}else{
				targetCol = endVal;
			}
			switchColor = !switchColor;
			timer = 0;
		}
	}
}
