/*
 * Ramps an AudioSource up from silence by 0.075 per second to the music volume setting, then
 * disables itself; with music off it never runs.
 */
using UnityEngine;

public class AudioFadeIn : MonoBehaviour {

	float targetVol;
	float startVol;
	AudioSource theSource;
	public string type = "Music";

	void Start(){
		theSource = GetComponent<AudioSource>();
		if(type == "Music"){
			targetVol = GameSettings.musicVolume;
		}

		if(type == "Music" && GameSettings.music == false){
			enabled = false;
		}
	}

	void Update () {
		if(startVol < targetVol){
			startVol += Time.deltaTime*0.075f;
			theSource.volume = startVol;
		}else{
			this.enabled = false;
		}
	}
}
