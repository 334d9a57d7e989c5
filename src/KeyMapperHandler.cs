/*
 * Drives the key-rebinding screen for four players' confirm and direction keys. spawnGui opens the
 * panel under the main camera and spawnButtons fills it with one row per binding; Update moves the
 * highlight and, on confirm or a mouse click, arms a rebind that OnGUI completes with the next key
 * pressed. changeKey writes the new key into the loaded bindings, saves them, makes them
 * PlayerInput's live set and rebuilds the rows. Escape or cancel hands control back to
 * OptionsHandler.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeyMapperHandler : MonoBehaviour {
	/// <summary>
	/// Rows in display order; selectedButton indexes into it.
	/// </summary>
	List<GameObject> buttonList = new List<GameObject>();
	/// <summary>
	/// Gates Update; false while the panel is closed and for 0.1 s after opening or a rebind.
	/// </summary>
	bool guiOut;
	GameObject theGui;
	
	List<Resolution> resList;
	int selectedButton = 0;
	
	/// <summary>
	/// Bindings loaded by SaveLoad at each rebuild; rebinds are written here and the in-use check
	/// reads it.
	/// </summary>
	AllPlayersInputClass inputClass;
	
	/// <summary>
	/// True while OnGUI waits for the new key; currentKey holds the name of the row being rebound.
	/// </summary>
	bool currentlyChanging;
	string currentKey;
	
	/// <summary>
	/// Row slot for the next button; each slot is 4 units further down.
	/// </summary>
	int posCounter = 0;
	
	public void spawnGui(){
		currentlyChanging = false;
		theGui = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("GUI/Options/Gui_KeyMapper"));
		theGui.transform.parent = Camera.main.transform;
		theGui.transform.localPosition = new Vector3(0,50,2);
		theGui.transform.localRotation = Quaternion.Euler(0,0,0);
		
		spawnButtons();
		
		// Update ignores input until 0.1 s later.
		Invoke("guiOutNow", 0.1f);
	}
	
	void guiOutNow(){
		guiOut = true;
	}
		
	void spawnHelperButtons(){
	}
	
	void removeButtons(){
		// Destroys every object tagged Button in the scene, not only this panel's rows.
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Button")){
			Destroy(go);
		}
		if (buttonList.Count != 0) buttonList = new List<GameObject>();
	}
	
	void spawnButtons(){
		// Bindings are reloaded on each rebuild; selectedButton is kept, so the highlight stays on
		// the same row.
		inputClass = SaveLoad.LoadControllerInput();
		removeButtons();
		posCounter = 0;
		
		spawnButton("p1Confirm");
		spawnButton("p1Up");
		spawnButton("p1Down");
		spawnButton("p1Left");
		spawnButton("p1Right");
		// An empty slot between players: p2Confirm sits at slot 6 (y = -24), p3Confirm at 12 and
		// p4Confirm at 18, for 20 rows in all.
		posCounter ++;
		spawnButton("p2Confirm");
		spawnButton("p2Up");
		spawnButton("p2Down");
		spawnButton("p2Left");
		spawnButton("p2Right");
		posCounter ++;
		spawnButton("p3Confirm");
		spawnButton("p3Up");
		spawnButton("p3Down");
		spawnButton("p3Left");
		spawnButton("p3Right");
		posCounter ++;
		spawnButton("p4Confirm");
		spawnButton("p4Up");
		spawnButton("p4Down");
		spawnButton("p4Left");
		spawnButton("p4Right");
		// Also plays the Blip sound, so every rebuild plays it.
		buttonSelection();
	}
	void spawnButton(string type){
		GameObject button = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("GUI/Options/Gui_OptionsButton"));
		button.transform.parent = theGui.transform;
		// Row y is -4 times the slot, e.g. slot 3 gives -12.
		button.transform.localPosition = new Vector3(0,0 -(4*posCounter),-0.1f);
		button.transform.localRotation = Quaternion.Euler(0,0,0);
		button.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
		button.name = type;
		button.tag = "Button";
		
		TextHandler.addText(button.transform.FindChild("title").gameObject,type,1);
		
		string toAddText = string.Empty;
		
		if (type == "p1Confirm"){
			// Shown keys come from PlayerInput.allInput, which changeKey and resetKeyBindings set
			// to inputClass before rebuilding.
			toAddText = string.Empty + PlayerInput.allInput.p1Confirm;
		}
		if (type == "p1Up"){
			toAddText = string.Empty + PlayerInput.allInput.p1Up;
		}
		if (type == "p1Down"){
			toAddText = string.Empty + PlayerInput.allInput.p1Down;
		}
		if (type == "p1Left"){
			toAddText = string.Empty + PlayerInput.allInput.p1Left;
		}
		if (type == "p1Right"){
			toAddText = string.Empty + PlayerInput.allInput.p1Right;
		}
		
		if (type == "p2Confirm"){
			toAddText = string.Empty + PlayerInput.allInput.p2Confirm;
		}
		if (type == "p2Up"){
			toAddText = string.Empty + PlayerInput.allInput.p2Up;
		}
		if (type == "p2Down"){
			toAddText = string.Empty + PlayerInput.allInput.p2Down;
		}
		if (type == "p2Left"){
			toAddText = string.Empty + PlayerInput.allInput.p2Left;
		}
		if (type == "p2Right"){
			toAddText = string.Empty + PlayerInput.allInput.p2Right;
		}
		
		if (type == "p3Confirm"){
			toAddText = string.Empty + PlayerInput.allInput.p3Confirm;
		}
		if (type == "p3Up"){
			toAddText = string.Empty + PlayerInput.allInput.p3Up;
		}
		if (type == "p3Down"){
			toAddText = string.Empty + PlayerInput.allInput.p3Down;
		}
		if (type == "p3Left"){
			toAddText = string.Empty + PlayerInput.allInput.p3Left;
		}
		if (type == "p3Right"){
			toAddText = string.Empty + PlayerInput.allInput.p3Right;
		}
		
		if (type == "p4Confirm"){
			toAddText = string.Empty + PlayerInput.allInput.p4Confirm;
		}
		if (type == "p4Up"){
			toAddText = string.Empty + PlayerInput.allInput.p4Up;
		}
		if (type == "p4Down"){
			toAddText = string.Empty + PlayerInput.allInput.p4Down;
		}
		if (type == "p4Left"){
			toAddText = string.Empty + PlayerInput.allInput.p4Left;
		}
		if (type == "p4Right"){
			toAddText = string.Empty + PlayerInput.allInput.p4Right;
		}
			
		TextHandler.addText(button.transform.FindChild("text").gameObject,toAddText,1);
		// Hides the L and R children, which this screen does not use.
		button.transform.FindChild("L").gameObject.SetActive(false);
		button.transform.FindChild("R").gameObject.SetActive(false);
		buttonList.Add(button);
		posCounter++;
	}
	
	void removeGui(){
		guiOut = false;
		selectedButton = 0;
		// OptionsHandler on the main camera takes over; the rows go with theGui since they are its
		// children.
		Camera.main.GetComponent<OptionsHandler>().exitKeyMapper();
		Object.Destroy(theGui);
	}
	
	void Update () {
		if (guiOut && !currentlyChanging){
			if (Input.GetMouseButtonUp(0)) checkWhatWeClickedOn();
			if (KeyHandler.upKeyDown){
				selectedButton--;
				// Wraps around: up from row 0 goes to row 19, and down from 19 goes to 0.
				if (selectedButton < 0) selectedButton = buttonList.Count-1;
				buttonSelection();
			}
			if (KeyHandler.downKeyDown){
				selectedButton++;
				if (selectedButton > buttonList.Count-1) selectedButton = 0;
				buttonSelection();
			}
			// With Escape the default for both, either flag closes the panel.
			if (KeyHandler.cancelKey || KeyHandler.escapeKey){
				removeGui();
			}
			if (Input.GetKeyDown(KeyCode.F1)){
				resetKeyBindings("All");
			}
			
			if (KeyHandler.confirmKey){
				// The row name is the binding name changeKey expects; the value text turns cyan
				// while waiting.
				currentKey = buttonList[selectedButton].name;
				buttonList[selectedButton].transform.FindChild("text").GetComponent<TextMesh>().color = new Color32(0,255,255, 255);
				// Arming 0.1 s later keeps this frame's confirm press from being taken as the new
				// key.
				Invoke("changeKeyNow",0.1f);
			}
		}
	}
	void OnGUI(){

		// Event.current.keyCode gives the pressed key during OnGUI; an event with no key (layout, a
		// mouse button) is passed over. Keys already bound to any player are refused, and the
		// screen is rebuilt without a change.
		if (currentlyChanging && Input.anyKeyDown && Event.current.keyCode != KeyCode.None){
			if (!checkIfKeyInUseAlready(Event.current.keyCode)){
				changeKey(currentKey, Event.current.keyCode);
				// Clearing currentlyChanging stops later OnGUI events in the same frame from
				// rebinding again, and guiOut off keeps Update from acting on this key press for
				// the next 0.1 s.
				guiOut = false;
				Invoke("guiOutNow", 0.1f);
				currentlyChanging = false;
			} else {
				guiOut = false;
				Invoke("guiOutNow", 0.1f);
				currentlyChanging = false;
				spawnButtons();
			}
		}
	}
	
	bool checkIfKeyInUseAlready(KeyCode theKey){
		bool inUse = false;
		// Checks all 20 bindings, including the row being changed, so choosing a row's current key
		// also counts as in use.
		if (inputClass.p1Confirm == theKey) inUse = true;
		if (inputClass.p1Up == theKey) inUse = true;
		if (inputClass.p1Down == theKey) inUse = true;
		if (inputClass.p1Left == theKey) inUse = true;
		if (inputClass.p1Right == theKey) inUse = true;
		
		if (inputClass.p2Confirm == theKey) inUse = true;
		if (inputClass.p2Up == theKey) inUse = true;
		if (inputClass.p2Down == theKey) inUse = true;
		if (inputClass.p2Left == theKey) inUse = true;
		if (inputClass.p2Right == theKey) inUse = true;
		
		if (inputClass.p3Confirm == theKey) inUse = true;
		if (inputClass.p3Up == theKey) inUse = true;
		if (inputClass.p3Down == theKey) inUse = true;
		if (inputClass.p3Left == theKey) inUse = true;
		if (inputClass.p3Right == theKey) inUse = true;
		
		if (inputClass.p4Confirm == theKey) inUse = true;
		if (inputClass.p4Up == theKey) inUse = true;
		if (inputClass.p4Down == theKey) inUse = true;
		if (inputClass.p4Left == theKey) inUse = true;
		if (inputClass.p4Right == theKey) inUse = true;
		
		return inUse;
	}
	
	void changeKey(string which, KeyCode theKey){
		// Each player's chain matches at most one row; an unknown name changes nothing but still
		// saves and rebuilds.
		if (which == "p1Confirm"){
			inputClass.p1Confirm = theKey;
		} else if (which == "p1Up"){
			inputClass.p1Up = theKey;
		}else if (which == "p1Down"){
			inputClass.p1Down = theKey;
		}else if (which == "p1Left"){
			inputClass.p1Left = theKey;
		}else if (which == "p1Right"){
			inputClass.p1Right = theKey;
		}
		
		if (which == "p2Confirm"){
			inputClass.p2Confirm = theKey;
		} else if (which == "p2Up"){
			inputClass.p2Up = theKey;
		}else if (which == "p2Down"){
			inputClass.p2Down = theKey;
		}else if (which == "p2Left"){
			inputClass.p2Left = theKey;
		}else if (which == "p2Right"){
			inputClass.p2Right = theKey;
		}
		
		if (which == "p3Confirm"){
			inputClass.p3Confirm = theKey;
		} else if (which == "p3Up"){
			inputClass.p3Up = theKey;
		}else if (which == "p3Down"){
			inputClass.p3Down = theKey;
		}else if (which == "p3Left"){
			inputClass.p3Left = theKey;
		}else if (which == "p3Right"){
			inputClass.p3Right = theKey;
		}
		
		if (which == "p4Confirm"){
			inputClass.p4Confirm = theKey;
		} else if (which == "p4Up"){
			inputClass.p4Up = theKey;
		}else if (which == "p4Down"){
			inputClass.p4Down = theKey;
		}else if (which == "p4Left"){
			inputClass.p4Left = theKey;
		}else if (which == "p4Right"){
			inputClass.p4Right = theKey;
		}
		
		SaveLoad.SaveControllerInput(inputClass);
		// Makes the edited set the one PlayerInput uses and the rows display.
		PlayerInput.allInput = inputClass;
		spawnButtons();
	}
	
	void changeKeyNow(){
		currentlyChanging = true;
	}
	
	void buttonSelection(){
		SoundHandler.playSound(GameObject.Find("SoundPlayer"),"Blip",false,false,false);
		for (int x = 0; x < buttonList.Count; x++){
			if (x == selectedButton){
				// Selected title is white, the rest grey (150).
				buttonList[x].transform.FindChild("title").GetComponent<TextMesh>().color = new Color32(255,255,255, 255);
			} else {
				buttonList[x].transform.FindChild("title").GetComponent<TextMesh>().color = new Color32(150,150,150, 255);
			}
		}
	}
	
	void resetKeyBindings(string which){
		// Only All is handled; any other value saves the current bindings unchanged.
		if (which == "All") inputClass = new AllPlayersInputClass();
		SaveLoad.SaveControllerInput(inputClass);
		PlayerInput.allInput = inputClass;
		spawnButtons();
	}
	
	void checkWhatWeClickedOn(){
		Ray ray = Camera.main.transform.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// A click acts like confirm on the clicked row, but selectedButton does not move to it.
		if (Physics.Raycast(ray, out hit)){
			if (hit.transform != null){
				// The raycast hits only objects with colliders; any hit object tagged Button is
				// taken, and its name is used as the binding name.
				if (hit.transform.tag == "Button"){
					currentKey = hit.transform.name;
					hit.transform.FindChild("text").GetComponent<TextMesh>().color = new Color32(0,255,255, 255);
					Invoke("changeKeyNow",0.1f);
				}
			}
		}
	
	}
}
