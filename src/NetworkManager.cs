/*
 * Runs the multiplayer lobby on Photon: it connects, joins a typed lobby, shows lobby buttons and
 * a paged list of rooms, and lets the player create, join or leave rooms by mouse or keys. Photon
 * callbacks drive the flow: OnConnectedToMaster joins the lobby, OnJoinedLobby builds the buttons,
 * OnReceivedRoomListUpdate rebuilds the room list, and OnJoinedRoom swaps to the room view.
 * buttonList and selectedButton hold the keyboard-selectable buttons of the current view. When the
 * master client starts, StartNewLevel reaches every client with the sorted player IDs and names,
 * stores them in GameScore and loads the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NetworkManager : Photon.MonoBehaviour
{
	InputField uiInput;
	GameObject createGameBtn;
	GameObject joinGameBtn;
	GameObject startGameBtn;

	string roomName = "Room ";
	/// <summary>
	/// Shared by JoinLobby and CreateRoom so rooms created here appear in the list this lobby
	/// receives.
	/// </summary>
	TypedLobby lobbyName = new TypedLobby("New_Lobby", LobbyType.Default);
	private RoomInfo[] roomsList;
	List<GameObject> roomButtonList = new List<GameObject>();
	List<GameObject> buttonList = new List<GameObject>();
	GameObject roomsListTitle;
	/// <summary>
	/// Index into buttonList of the highlighted button, kept in range by the wrap-around in Update.
	/// </summary>
	int selectedButton;

	bool okStart;

	/// <summary>
	/// Vertical position of each player panel, indexed by the player's rank among the sorted actor
	/// IDs; four entries for a room capped at four players.
	/// </summary>
	List<int> playerPosList = new List<int>{0,-10,-20,-30};

	/// <summary>
	/// Parent of the room-list buttons; paging moves this one object instead of each button. It has
	/// no parent, so its position and localPosition agree.
	/// </summary>
	GameObject buttonHolder;

	/// <summary>
	/// Page shown out of 8: the holder can shift left seven times by 65 units, from x 0 to -455,
	/// one column per step.
	/// </summary>
	int pageNum = 1;
	GameObject pageNumGO;

	/// <summary>
	/// Actor IDs and names for player slots 1 to 4, filled by getPlayerIDs and sent with
	/// StartNewLevel; unused slots send ID 0.
	/// </summary>
	int p1ID;
	int p2ID;
	int p3ID;
	int p4ID;
	string p1Name = System.String.Empty;
	string p2Name = System.String.Empty;
	string p3Name = System.String.Empty;
	string p4Name = System.String.Empty;
	void Start(){
		buttonHolder = new GameObject();
		uiInput = FindObjectOfType<InputField>();
		uiInput.text = "Room #" + Random.Range(0,1000);
		// The string is the game version Photon compares, so only clients passing the same value
		// meet; a successful connect leads to OnConnectedToMaster.
		PhotonNetwork.ConnectUsingSettings ("0.1f");

		roomsListTitle = Instantiate(Resources.Load<GameObject>("Gui/Gui_RoomListTitle"));
		roomsListTitle.transform.localPosition = new Vector3(-ScreenSize.width+10,5,1);
		roomsListTitle.name = "GUi_RoomListTitle";
		pageNumGO = Instantiate(Resources.Load<GameObject>("GUI/Gui_TextObject"));
		pageNumGO.transform.localPosition = new Vector3(0,5,20);
		pageNumGO.transform.localScale = new Vector3(0.35f,0.35f,0.35f);
		updatePageNum();
		GameObject.Find("MusicPlayer").GetComponent<AudioFadeIn>().enabled = false;
		MusicHandler.playMusic("MainTheme",false);
		// Update ignores all input until okStart is set 0.1 s after Start.
		Invoke("okStartNow",0.1f);
		spawnHelperButtons();
	}
	public void spawnHelperButtons(){
		HelperButtonHandler.removeHelperButtons();
		HelperButtonHandler.addHelperButton("Navigate List",GameSettings.controller,KeyCode.None,KeyCode.None,"Dpad",new Vector2(-ScreenSize.width+5,-ScreenSize.height+3),null);
		HelperButtonHandler.addHelperButton("Confrim",GameSettings.controller,KeyHandler.myInput.confirmJoy,KeyHandler.myInput.confirmKey,string.Empty,new Vector2(-ScreenSize.width+45,-ScreenSize.height+3),null);
		HelperButtonHandler.addHelperButton("Back",GameSettings.controller,KeyHandler.myInput.cancelJoy ,KeyHandler.myInput.cancelKey ,string.Empty,new Vector2(-ScreenSize.width+65,-ScreenSize.height+3),null);
	}
	void okStartNow(){
		okStart = true;
	}
	#region Update
	void Update(){
		if(okStart){
			// Each byName call casts a fresh ray; room buttons are matched by tag and joined by
			// their object name, which OnReceivedRoomListUpdate sets to the room name.
			if(Input.GetMouseButtonDown(0)){
				if(CheckWhatWeClickedOn.byName() == "CreateRoomButton"){
					createRoom();
				}
				if(CheckWhatWeClickedOn.byName() == "JoinRandomRoomButton"){
					PhotonNetwork.JoinRandomRoom();
				}
				if(CheckWhatWeClickedOn.byTag() == "RoomButton"){
					PhotonNetwork.JoinRoom(CheckWhatWeClickedOn.byName());
				}
				// Only the master client has this button; closing and hiding the room first stops
				// new joins and takes it off the lobby list while players load.
				if(CheckWhatWeClickedOn.byName() == "Gui_StartGame" && PhotonNetwork.room.playerCount >= 2){
					PhotonNetwork.room.open = false;
					PhotonNetwork.room.visible = false;
					getPlayerIDs();
					photonView.RPC("StartNewLevel",PhotonTargets.All,p1ID,p2ID,p3ID,p4ID,p1Name,p2Name,p3Name,p4Name);
				}
			}
			// Navigation and paging act only while selectable buttons exist and the room-name
			// field lacks focus, so typing a name does not move the selection. Room-list buttons
			// are not in buttonList and are reached only by mouse.
			if(buttonList.Count > 0 && !uiInput.isFocused){
				#region Keys Up & Down
				// Selection wraps: with two buttons, up from 0 goes to 1 and down from 1 goes back
				// to 0.
				if(KeyHandler.upKeyDown){
					selectedButton-=1;
					if(selectedButton < 0){
						selectedButton = buttonList.Count-1;
					}
					buttonSelection();
				}
				if(KeyHandler.downKeyDown){
					selectedButton+=1;
					if(selectedButton > buttonList.Count-1){
						selectedButton = 0;
					}
					buttonSelection();
				}
				#endregion
				#region Keys Left & Right
				if(KeyHandler.rightKeyDown){
					// Right is allowed while x is above -455; after seven presses x is -455, the
					// check fails and pageNum stays at 8.
					if(buttonHolder.transform.position.x > -455f){
						buttonHolder.transform.localPosition += new Vector3(-65f,0,0);
						pageNum+=1;
						updatePageNum();
					}
				}
				if(KeyHandler.leftKeyDown){
					if(buttonHolder.transform.position.x < 0){
						buttonHolder.transform.localPosition += new Vector3(65f,0,0);
						pageNum-=1;
						updatePageNum();
					}
				}
				#endregion
				// Acts on the highlighted button the same way a click on it does, including the
				// two-player minimum for starting.
				if(KeyHandler.confirmKey){
					if(buttonList[selectedButton].name == "CreateRoomButton"){
						createRoom();
					}
					if(buttonList[selectedButton].name == "JoinRandomRoomButton"){
						PhotonNetwork.JoinRandomRoom();
					}
					if(buttonList[selectedButton].name == "Gui_StartGame" && PhotonNetwork.room.playerCount >= 2){
						PhotonNetwork.room.open = false;
						PhotonNetwork.room.visible = false;
						getPlayerIDs();
						photonView.RPC("StartNewLevel",PhotonTargets.All,p1ID,p2ID,p3ID,p4ID,p1Name,p2Name,p3Name,p4Name);
					}
				}
			}
			// In a room, the other clients are told to rebuild their panels before this one
			// leaves, and OnLeftRoom then loads the main menu; outside a room the connection is
			// dropped directly.
			if(KeyHandler.escapeKey){
				if(PhotonNetwork.inRoom){
					photonView.RPC("updatePlayerButtons",PhotonTargets.Others);
					PhotonNetwork.LeaveRoom();
				}else{
					PhotonNetwork.Disconnect();
					UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
				}
			}
			// Developer shortcut: fills the room list with 100 generated buttons to exercise the
			// column layout and paging.
			if(Input.GetKey(KeyCode.Tab) && Input.GetKeyDown(KeyCode.L) && GameDevMode.gamedevModeActive){
				tempCreateRooms();
			}
		}
	}
	#endregion
	#region Room Handling
	/// <summary>
	/// The lobby buttons go first; the room takes the typed name and joins the same typed lobby,
	/// and OnJoinedRoom follows on success.
	/// </summary>
	void createRoom(){
		removeButtons();
		roomName = uiInput.text;
		PhotonNetwork.CreateRoom(roomName,new RoomOptions(){maxPlayers = 4,isOpen = true,isVisible =   true},lobbyName);
	}
	void OnGUI(){
		// Shows Photon's detailed connection state as a label until connected.
		if (!PhotonNetwork.connected)
		{
			GUILayout.Label(PhotonNetwork.connectionStateDetailed.ToString());
		}
	}
	#region Connect to Lobby
	void OnConnectedToMaster(){
		PhotonNetwork.JoinLobby(lobbyName);
	}
	void OnJoinedLobby(){
		Debug.Log("Joined Lobby");
		// Starts a fresh list each time the lobby is joined, with Create at index 0 and Join
		// Random at index 1, then highlights the selected one.
		buttonList = new List<GameObject>();
		//CreateRoom Button
		createGameBtn = Instantiate (Resources.Load<GameObject> ("Gui/Gui_MpButton"));
		createGameBtn.transform.localPosition = new Vector3 (0, 25, 1);
		createGameBtn.name = "CreateRoomButton";
		buttonList.Add(createGameBtn);
		//JoinRandom Button
		joinGameBtn = Instantiate (Resources.Load<GameObject> ("Gui/Gui_MpButton"));
		joinGameBtn.transform.localPosition = new Vector3 (0, 10, 1);
		joinGameBtn.name = "JoinRandomRoomButton";
		TextHandler.addText(joinGameBtn.transform.FindChild("text").gameObject,"Join Random Game",1);
		buttonList.Add(joinGameBtn);

		buttonSelection();
	}
	#endregion
	#region Create Room Button List
	void OnReceivedRoomListUpdate(){
		Debug.Log("Room was created");
		roomsList = PhotonNetwork.GetRoomList ();
		if (roomsList != null) {
			// Old buttons are destroyed before the rebuild so each update shows only the current
			// rooms.
			foreach (GameObject go in roomButtonList) {
				Destroy (go);
			}
			roomButtonList = new List<GameObject> ();
			float ySpacing = 5.8f;
			float xCount = 0;
			float yCount = 0;
			// Rooms fill columns of 10 rows spaced 5.8 apart, each column 65 units right of the
			// last to match one paging step; room 23 lands in column 2, row 3, at y 3 - 17.4.
			for (int x = 0; x < roomsList.Length; x++) {
				GameObject roomBtnGo = Instantiate (Resources.Load<GameObject> ("Gui/Gui_MpListBtn"));
				roomBtnGo.transform.parent = buttonHolder.transform;
				roomBtnGo.transform.localPosition = new Vector3 (-ScreenSize.width + 10 + 65 * xCount, 3 + -ySpacing * yCount, 1);
				// The object name is the room name, which the click handler passes to JoinRoom.
				roomBtnGo.name = roomsList [x].name;
				TextHandler.addText(roomBtnGo.transform.FindChild("Text").gameObject,roomsList [x].name + "\t\t" + roomsList [x].playerCount + "/" + roomsList [x].maxPlayers,1);
				roomButtonList.Add (roomBtnGo);

				yCount += 1;
				if(yCount == 10){
					yCount = 0;
					xCount += 1;
				}
			}
		} 
	}
	void tempCreateRooms(){
		foreach (GameObject go in roomButtonList) {
			Destroy (go);
		}
		roomButtonList = new List<GameObject> ();
		float ySpacing = 5.8f;
		float xCount = 0;
		float yCount = 0;
		for (int x = 0; x < 100; x++) {
			GameObject roomBtnGo = Instantiate (Resources.Load<GameObject> ("Gui/Gui_MpListBtn"));
			roomBtnGo.transform.parent = buttonHolder.transform;
			roomBtnGo.transform.localPosition = new Vector3 (-ScreenSize.width + 10 + 65 * xCount, 3 + -ySpacing * yCount, 1);
			TextHandler.addText(roomBtnGo.transform.FindChild("Text").gameObject,"HHHHHHHHHH "+ x,1);
			roomButtonList.Add (roomBtnGo);

			yCount += 1;
			if(yCount == 10){
				yCount = 0;
				xCount += 1;
			}
		} 
	}
	void OnJoinedRoom(){
		removeButtons();
		// Sent to all, so every client, the newcomer included, rebuilds the player panels.
		photonView.RPC("updatePlayerButtons",PhotonTargets.All);
		Debug.Log ("Connected to Room");
		// The lobby buttons are gone, so every client starts a fresh list; only the master client
		// gets the Start Game button, at index 0.
		buttonList = new List<GameObject>();
		selectedButton = 0;
		if(PhotonNetwork.isMasterClient){
			startGameBtn = Instantiate (Resources.Load<GameObject> ("Gui/Gui_MpButton"));
			startGameBtn.transform.localPosition = new Vector3 (0, 25, 1);
			startGameBtn.name = "Gui_StartGame";
			buttonList.Add(startGameBtn);
			TextHandler.addText(startGameBtn.transform.FindChild("text").gameObject,"Start Game",1);

			buttonSelection();
		}
	}
	#endregion
	#region Room Panel
	[PunRPC]
	void updatePlayerButtons(){
		// Each client clears its local panel objects, then network-instantiates only its own panel
		// at the slot for its rank; the other players' panels arrive through their own
		// instantiation.
		GameObject[] playerPanelList = GameObject.FindGameObjectsWithTag("RoomPlayer");
		foreach (GameObject go in playerPanelList) {
			Destroy(go);
		}
		List<int> myList = new List<int>();
		for(int x = 0; x < PhotonNetwork.playerList.Length;x++){
			myList.Add(PhotonNetwork.playerList[x].ID);
		}
		// Sorting the actor IDs gives every client the same order; for IDs 7, 2 and 4 the client
		// with ID 4 has rank 1 and sits at y -10.
		myList.Sort();
		for(int x = 0; x < myList.Count; x++){
			if(PhotonNetwork.player.ID == myList[x]){
				GameObject go = PhotonNetwork.Instantiate("GUI/RoomPlayerButton",new Vector3(0,playerPosList[x],0),Quaternion.identity,0);
				// AllBuffered keeps the name call for clients that join later; storing the name on
				// the local PhotonPlayer lets getPlayerIDs read it from playerList.
				go.GetComponent<PlayerButtonScript>().photonView.RPC("SetName",PhotonTargets.AllBuffered,string.Empty + SaveLoad.LoadPlayerStats().name);
				PhotonNetwork.player.name = SaveLoad.LoadPlayerStats().name;
			}
		}
	}
	#endregion
	#region Start New Level
	/// <summary>
	/// Clears the IDs so empty slots send 0, then fills slots in ascending ID order and looks up
	/// each name; for IDs 5, 2 and 9 the slots become 2, 5, 9 and 0.
	/// </summary>
	void getPlayerIDs(){
		p1ID = 0;
		p2ID = 0;
		p3ID = 0;
		p4ID = 0;
		List<int> myList = new List<int>();
		for(int x = 0; x < PhotonNetwork.playerList.Length;x++){
			myList.Add(PhotonNetwork.playerList[x].ID);
		}
		myList.Sort();
		
		for(int x = 0; x < myList.Count; x++){

			if(x == 0){
				p1ID = myList[x];
				foreach(PhotonPlayer player in PhotonNetwork.playerList){
					if(player.ID == p1ID){
						p1Name = player.name;
						break;
					}
				}
			}
			if(x == 1){
				p2ID = myList[x];
				foreach(PhotonPlayer player in PhotonNetwork.playerList){
					if(player.ID == p2ID){
						p2Name = player.name;
						break;
					}
				}
			}
			if(x == 2){
				p3ID = myList[x];
				foreach(PhotonPlayer player in PhotonNetwork.playerList){
					if(player.ID == p3ID){
						p3Name = player.name;
						break;
					}
				}
			}
			if (x == 3){
				p4ID = myList[x];
				foreach(PhotonPlayer player in PhotonNetwork.playerList){
					if(player.ID == p4ID){
						p4Name = player.name;
						break;
					}
				}
			}
		}
	}
	[PunRPC]
	public void StartNewLevel(int p1,int p2,int p3 ,int p4,string p1N, string p2N, string p3N, string p4N){
			GameScore.p1ID = p1;
			GameScore.p2ID = p2;
			GameScore.p3ID = p3;
			GameScore.p4ID = p4;
			GameScore.p1Name = p1N;
			GameScore.p2Name = p2N;
			GameScore.p3Name = p3N;
			GameScore.p4Name = p4N;
			
			GameScore.setupNewGame(PhotonNetwork.playerList.Length);
			
			PhotonNetwork.automaticallySyncScene = true;
			PhotonNetwork.LoadLevel("Game");
	}
	#endregion
	#endregion
	#region Gui & Misc
	/// <summary>
	/// Destroys the lobby buttons and room list and disables the first Canvas found; called before
	/// creating a room and on joining one.
	/// </summary>
	void removeButtons(){
		Destroy (createGameBtn);
		Destroy (roomsListTitle);
		Destroy (joinGameBtn);
		foreach (GameObject go in roomButtonList) {
			Destroy (go);
		}
		FindObjectOfType<Canvas> ().enabled = false;
	}
	void updatePageNum(){
		// Rewrites the label; page 3, for example, shows "3/8".
		TextHandler.addText(pageNumGO,pageNum+ "/8",1);
	}
	/// <summary>
	/// Photon callback once LeaveRoom completes; returns to the main menu scene.
	/// </summary>
	public void OnLeftRoom() {
		UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
	}
	#region Button Selection
	/// <summary>
	/// Plays the selection sound, then turns the selected button white and lets its AnimNoise run,
	/// while the rest turn grey and freeze with scale reset; each button needs a "text" child and
	/// an AnimNoise component.
	/// </summary>
	void buttonSelection(){
		SoundHandler.playSound(GameObject.Find("SoundPlayer"),"Blip",false,false,false);
		for(int x = 0; x < buttonList.Count;x++){
			if(x == selectedButton){
				//Button Color
				buttonList[x].transform.FindChild("text").gameObject.GetComponent<TextMesh>().color = new Color32(255,255,255,255);
				//Anim
				buttonList[x].GetComponent<AnimNoise>().freezeMe(false,false);
			}else{
				//Button Color
				buttonList[x].transform.FindChild("text").gameObject.GetComponent<TextMesh>().color = new Color32(150,150,150,255);
				//Anim
				buttonList[x].GetComponent<AnimNoise>().freezeMe(true,true);
			}
		}
	}
	#endregion
	#endregion
}

public class PlayerButtonScript : Photon.MonoBehaviour{
	[PunRPC]
	public void SetName(string name){
		TextHandler.addText(transform.FindChild("Text").gameObject,name,1);
	}
}
