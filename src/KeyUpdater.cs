/*
 * Resets KeyHandler on awake, then polls it every frame from 0.5 s on until stopUpdating.
 */
using UnityEngine;


public class KeyUpdater : MonoBehaviour {
	bool okStart;
	void Awake () {
		KeyHandler.Awake();
		Invoke("startUpdating",0.5f);
	}
	void startUpdating(){
		okStart = true;
	}
	public void stopUpdating(){
		okStart = false; 
	}
	
	void Update () 
	{
		if (okStart) KeyHandler.UpdateKeys();
	}
}	
