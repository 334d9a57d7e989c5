/*
 * Popup asking whether to exit: Start places Exit and Cancel hints at its pointYes and pointNo
 * children, and Update exits the game on confirm or closes itself on cancel.
 */
using UnityEngine;

public class EscPopup : MonoBehaviour {
	void Start () {
		HelperButtonHandler.addHelperButton("Exit", GameSettings.controller, KeyHandler.myInput.confirmJoy, KeyHandler.myInput.confirmKey, string.Empty, new Vector2(0,0),transform.FindChild("pointYes").gameObject);
		HelperButtonHandler.addHelperButton("Cancel", GameSettings.controller, KeyHandler.myInput.cancelJoy, KeyHandler.myInput.cancelKey, string.Empty, new Vector2(0,0),transform.FindChild("pointNo").gameObject);
	}
	
	
	void Update () {
		if (KeyHandler.cancelKey){
			// GameHandler's removePopup runs 0.2 s later, after this popup has already been
			// destroyed.
			GameObject.Find("Scripts").GetComponent<GameHandler>().Invoke("removePopup",0.2f);
			Destroy(gameObject);
		}
		if (KeyHandler.confirmKey){
			GameObject.Find("Scripts").GetComponent<GameHandler>().exitGame();
		}
	}
}
