/*
 * Builds on-screen hints that pair a label with the key or pad button for an action.
 * addHelperButton instantiates the hint prefab under a given object or the main camera, labels it,
 * and picks a pad sprite or a keyboard keycap; getControllerKey and getKeyBoardSpecial turn key
 * codes and special names into sprite names or caption text. Hints are named HelperButton so
 * removeHelperButtons can find them.
 */
using UnityEngine;

public class HelperButtonHandler : MonoBehaviour {	
	public static void addHelperButton (string text, bool controller, KeyCode keyCodeController, KeyCode keyCodeKeyboard ,string special, Vector2 pos, GameObject parentGo = null){
		GameObject helperButton = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("GUI/Button/guHelperButton"));
		if (parentGo == null){
			helperButton.transform.parent = Camera.main.transform;
		} else {
			helperButton.transform.parent = parentGo.transform;
		}
		helperButton.transform.localRotation = Quaternion.Euler(0,0,0);
		// Local z is fixed at 1 and scale at 5, whatever the parent.
		helperButton.transform.localPosition = new Vector3(pos.x,pos.y,1);
		helperButton.transform.localScale = new Vector3(5,5,5);
		helperButton.name = "HelperButton";
		TextHandler.addText(helperButton.transform.FindChild("text").gameObject, text,1);
		
		if (controller == true){
			if (special == string.Empty){
				// Pad sprite is named from the button, e.g. JoystickButton0 gives xbox_A; an
				// unmapped code gives an empty name, leaving just xbox_.
				helperButton.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/ButtonImages/xbox_" + getControllerKey(keyCodeController));
			} else {
				helperButton.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/ButtonImages/xbox_" + special);
			}
		} else {
			// Any special other than Dpad is dropped; the named keys below then overwrite it, so
			// Space shows the Space caption even when Dpad was passed.
			if (special != "Dpad") special = string.Empty;
			if (keyCodeKeyboard.ToString() == "Space") special = "Space";
			if (keyCodeKeyboard.ToString() == "Return") special = "Ret";
			if (keyCodeKeyboard.ToString() == "Enter") special = "Ent";
			if (keyCodeKeyboard.ToString() == "Escape") special = "Esc";
			if (keyCodeKeyboard.ToString() == "Backspace") special = "Backspace";
			if (keyCodeKeyboard.ToString() == "RightShift") special = "R. Shift";
			if (keyCodeKeyboard.ToString() == "LeftShift") special = "L. Shift";
			if (keyCodeKeyboard.ToString() == "RightControl") special = "R. Ctrl";
			if (keyCodeKeyboard.ToString() == "LeftControl") special = "L. Ctrl";
			if (keyCodeKeyboard.ToString() == "RightAlt") special = "R. Alt";
			if (keyCodeKeyboard.ToString() == "AltGr") special = "Alt Gr";
			if (keyCodeKeyboard.ToString() == "LeftAlt") special = "L. Alt";
			if (keyCodeKeyboard.ToString() == "CapsLock") special = "Caps.";
			if (keyCodeKeyboard.ToString() == "Tab") special = "Tab";
			
			if (special == string.Empty){
				string myKeyCode = keyCodeKeyboard.ToString();
				// Plain keys show their KeyCode name with Keypad removed, e.g. Keypad5 shows 5.
				myKeyCode = myKeyCode.Replace("Keypad", string.Empty);
				helperButton.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/ButtonImages/Key_ButtonBase");
				TextHandler.addText(helperButton.transform.FindChild("keyText").gameObject, myKeyCode ,1);
			} else {
				helperButton.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/ButtonImages/Key_ButtonSpecial");
				TextHandler.addText(helperButton.transform.FindChild("keyText").gameObject, getKeyBoardSpecial(special) ,1);
				// Shrinks the caption and moves the label 0.2 to the right for the special keycap
				// sprite.
				helperButton.transform.FindChild("keyText").transform.localScale = new Vector3(0.06f,0.06f,0.06f);
				helperButton.transform.FindChild("text").transform.localPosition += new Vector3(0.2f,0,0);
			}
		}
	}
	
	public static string getControllerKey (KeyCode theKeyCode){
		string theKey = string.Empty;
		// Buttons 0 and 1 map to A and B on any joystick number; 6 and 7 only as the generic
		// JoystickButton codes. Anything else returns an empty string.
		if (theKeyCode == KeyCode.JoystickButton0 || 
			theKeyCode == KeyCode.Joystick1Button0 || 
			theKeyCode == KeyCode.Joystick2Button0 || 
			theKeyCode == KeyCode.Joystick3Button0 || 
			theKeyCode == KeyCode.Joystick4Button0) theKey = "A";
		if (theKeyCode == KeyCode.JoystickButton1 || 
			theKeyCode == KeyCode.Joystick1Button1 || 
			theKeyCode == KeyCode.Joystick2Button1 || 
			theKeyCode == KeyCode.Joystick3Button1 || 
			theKeyCode == KeyCode.Joystick4Button1) theKey = "B";
		if (theKeyCode == KeyCode.JoystickButton6) theKey = "Back";
		if (theKeyCode == KeyCode.JoystickButton7) theKey = "Start";
		return theKey;
	}
	
	private static string getKeyBoardSpecial (string theSpecial){
		string returnString = theSpecial;
		// Dpad is captioned WASD; any other special text is shown as given.
		if (theSpecial == "Dpad") returnString = "WASD";
		return (returnString);
	}
	
	public static void removeHelperButtons(){
		// Only direct children of the main camera are searched, so hints parented elsewhere, such
		// as those of EscPopup, go only with their parent.
		foreach (Transform child in Camera.main.transform){
			if (child.name == "HelperButton") Object.Destroy(child.gameObject);
		}
	}
}
