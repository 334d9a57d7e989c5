/*
 * Lowers an AudioSource from the music volume setting, or from 1 for other types, by 0.2 per
 * second until silent, then disables itself.
 */
using UnityEngine;

public class AudioFadeOut : MonoBehaviour {

	AudioSource theSource;
	public string type = "Music";
	float startVol = 1;
	void Start(){
		theSource = GetComponent<AudioSource>();
		if(type == "Music"){
			startVol = GameSettings.musicVolume;
		}

		if(type == "Music" && GameSettings.music == false){
			enabled = false;
		}
	}
	
	void Update () {
		if(startVol > 0f){
			startVol -= Time.deltaTime*0.2f;
			theSource.volume = startVol;
		}else{
			this.enabled = false;
		}
	}
}
