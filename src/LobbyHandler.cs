/*
 * Runs a local lobby for up to four players inside an offline Photon room. SpawnLobby marks only
 * player 1 present, loads the tank list, settings and per-player inputs, then builds the title,
 * four player cards and helper buttons. Update ignores input until okStart is set 0.1 s later;
 * after that, confirm keys let players 2–4 join or leave, left/right keys cycle a present player's
 * tank, escape returns to the main menu, and start begins the game. Selected tank indexes live in
 * GameScore's static fields; changeTank rewrites them and rebuilds that player's card model and
 * colour. startGame passes the presence flags to GameScore and loads the Game scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyHandler : Photon.MonoBehaviour {

	/// <summary>
	/// Parent of every spawned lobby object, so destroying it on escape removes the whole lobby UI.
	/// </summary>
	GameObject menuHolder;
	/// <summary>
	/// Set by okStartNow 0.1 seconds after SpawnLobby and cleared on escape; Update reads no input
	/// while it is false.
	/// </summary>
	bool okStart = false;

	/// <summary>
	/// Tank data for each player's current selection, reloaded by setupPlayerTanks from GameScore's
	/// indexes.
	/// </summary>
	TankClass p1Tank,p2Tank,p3Tank,p4Tank;
	/// <summary>
	/// Current preview models; createTankModel destroys the old one before storing a new one.
	/// </summary>
	GameObject p1Model,p2Model,p3Model,p4Model;
	GameObject p1Card,p2Card,p3Card,p4Card;
	PlayerInputClass p1Input,p2Input,p3Input,p4Input;


	SettingsClass theSettings;

	string lobbyType = string.Empty;

	/// <summary>
	/// Only its Count is used, to wrap the tank index in changeTank.
	/// </summary>
	List<TankClass> tankList = new List<TankClass>();

	public void SpawnLobby (string type) {

		// With offlineMode on, CreateRoom makes a local room without a server connection.
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.CreateRoom("LocalGameRoom");
		GameScore.player1Present = true;
		GameScore.player2Present = false;
		GameScore.player3Present = false;
		GameScore.player4Present = false;


		lobbyType = type;


		tankList = SaveLoad.LoadTankList();
		menuHolder = new GameObject();

		// menuHolder must exist before the spawn methods parent objects to it, and tanks, inputs
		// and settings must be loaded before spawnLobbyCards reads p1Tank, p2Input–p4Input and
		// theSettings.
		spawnTitle ();

		setupPlayerTanks ();

		p1Input = PlayerInput.getPlayerInput(1);
		p2Input = PlayerInput.getPlayerInput(2);
		p3Input = PlayerInput.getPlayerInput(3);
		p4Input = PlayerInput.getPlayerInput(4);

		theSettings = SaveLoad.LoadSettings();

		spawnLobbyCards ();
		Invoke("okStartNow",0.1f);

		spawnHelperButtons ();
	}

	public void spawnHelperButtons(){

		// Clears existing helper buttons first, so repeated calls do not stack them.
		HelperButtonHandler.removeHelperButtons ();

		HelperButtonHandler.addHelperButton("Change Tank", GameSettings.controller, KeyCode.None, KeyCode.None, "Dpad", new Vector2(-ScreenSize.width+5, -ScreenSize.height+3) , null);

		HelperButtonHandler.addHelperButton("Start", GameSettings.controller, KeyHandler.myInput.startJoy, KeyHandler.myInput.startKey, string.Empty, new Vector2(-ScreenSize.width+45, -ScreenSize.height+3), null);

		HelperButtonHandler.addHelperButton("Back", GameSettings.controller, KeyHandler.myInput.cancelJoy, KeyHandler.myInput.cancelKey, string.Empty, new Vector2(-ScreenSize.width+30, -ScreenSize.height+3), null);
	}

	void okStartNow(){
		okStart = true;
	}

	void setupPlayerTanks () {

		p1Tank = SaveLoad.LoadTank(GameScore.p1SelectedTank);
		p2Tank = SaveLoad.LoadTank(GameScore.p2SelectedTank);
		p3Tank = SaveLoad.LoadTank(GameScore.p3SelectedTank);
		p4Tank = SaveLoad.LoadTank(GameScore.p4SelectedTank);


	}

	void spawnTitle () {
		
		GameObject guiTitle = Instantiate( Resources.Load<GameObject>("GUI/Gui_Title") );
		guiTitle.transform.parent = menuHolder.transform;
		guiTitle.transform.localPosition = new Vector3( 0, ScreenSize.height-10, 10);
		guiTitle.transform.localRotation = Quaternion.Euler(0,0,0);

		TextHandler.addText( guiTitle.transform.FindChild("text").gameObject, lobbyType, 1 );




		GameObject guiTips = Instantiate( Resources.Load<GameObject>("GUI/Gui_TextObjectCentered") );
		guiTips.transform.parent = menuHolder.transform;
		guiTips.transform.localPosition = new Vector3( 0, -ScreenSize.height+10, 10);
		guiTips.transform.localRotation = Quaternion.Euler(0,0,0);

		TextHandler.addText( guiTips.gameObject, "Tips: Change Controller Input In Options", 1 );





		GameObject startGame = Instantiate( Resources.Load<GameObject>("GUI/Gui_StartGameButton") );
		startGame.transform.parent = menuHolder.transform;
		startGame.transform.localPosition = new Vector3( ScreenSize.width-20, -ScreenSize.height+3, 1);
		startGame.transform.localRotation = Quaternion.Euler(0,0,0);
		startGame.transform.localScale = new Vector3( 0.75f, 0.75f, 0.75f);
		startGame.name = "StartGame";


		TextHandler.addText( startGame.transform.FindChild("text").gameObject, "START", 1 );
	}

	void spawnLobbyCards () {

		float xOffset = 35;


		// Lays the cards out in a 2x2 grid: p1 (-35,15), p2 (35,15), p3 (-35,-30), p4 (35,-30). At
		// spawn, only card 1 gets a model, hull colour and player name; cards 2–4 show a Join
		// helper instead.
		for(int i=0; i<4; i++){

			GameObject guiPrefab = Instantiate( Resources.Load<GameObject>("GUI/Gui_LobbyCard") );
			guiPrefab.transform.parent = menuHolder.transform;
			guiPrefab.transform.localRotation = Quaternion.Euler(0,0,0);


			if(i==0){
				p1Card = guiPrefab;
				guiPrefab.transform.localPosition = new Vector3( -xOffset, 15, 50);
				createTankModel( 1 ,guiPrefab.transform.FindChild("model").gameObject );
				guiPrefab.transform.FindChild("bkg").GetComponent<MeshRenderer>().material.color = ColorHandler.getColor(p1Tank.colHull);

				TextHandler.addText( guiPrefab.transform.FindChild("text").gameObject, "" + SaveLoad.LoadPlayerStats().name, 1 );
			}
			if(i==1){
				p2Card = guiPrefab;
				guiPrefab.transform.localPosition = new Vector3( xOffset, 15, 50);

				bool hasController = true;
				// A saved input setting of 0 is shown as keyboard rather than controller on the
				// Join helper.
				if(theSettings.p2Input==0){
					hasController = false;
				}

				HelperButtonHandler.addHelperButton("Join", hasController, p2Input.confirmKey, p2Input.confirmKey, string.Empty, new Vector2(0, 0), p2Card.transform.FindChild("helpPoint").gameObject);
			}
			if(i==2){
				p3Card = guiPrefab;
				guiPrefab.transform.localPosition = new Vector3( -xOffset, -30, 50);

				bool hasController = true;
				if(theSettings.p3Input==0){
					hasController = false;
				}

				HelperButtonHandler.addHelperButton("Join", hasController, p3Input.confirmKey, p3Input.confirmKey, string.Empty, new Vector2(0, 0), p3Card.transform.FindChild("helpPoint").gameObject);
			}
			if(i==3){
				p4Card = guiPrefab;
				guiPrefab.transform.localPosition = new Vector3( xOffset, -30, 50);

				bool hasController = true;
				if(theSettings.p4Input==0){
					hasController = false;
				}

				HelperButtonHandler.addHelperButton("Join", hasController, p4Input.confirmKey, p4Input.confirmKey, string.Empty, new Vector2(0, 0), p4Card.transform.FindChild("helpPoint").gameObject);

			}
		}
	}


	void createTankModel (int player, GameObject parent) {


		// A player number outside 1–4 leaves theTank null when it reaches setupTank.
		TankClass theTank = null;
		if(player==1){
			theTank = p1Tank;
			if(p1Model!=null){
				Destroy(p1Model);
			}
		}
		if(player==2){
			theTank = p2Tank;
			if(p2Model!=null){
				Destroy(p2Model);
			}
		}
		if(player==3){
			theTank = p3Tank;
			if(p3Model!=null){
				Destroy(p3Model);
			}
		}
		if(player==4){
			theTank = p4Tank;
			if(p4Model!=null){
				Destroy(p4Model);
			}
		}

		float scaleAmount = 2;

		// The new model is placed at the origin of the card's "model" child, tilted -10 degrees
		// and doubled in size.
		GameObject model = TankSetup.setupTank( theTank, false );
		model.transform.parent = parent.transform;			
		model.transform.localRotation = Quaternion.Euler(-10,0,0);
		model.transform.localScale = new Vector3(scaleAmount, scaleAmount, scaleAmount);
		model.transform.localPosition = Vector3.zero;

		model.AddComponent<AnimNoise>();
		model.GetComponent<AnimNoise>().type = "Rotate Left Right";

		if(player==1){
			p1Model = model;
		}
		if(player==2){
			p2Model = model;
		}
		if(player==3){
			p3Model = model;
		}
		if(player==4){
			p4Model = model;
		}

	}


	void Update () {

		if(okStart){

			// Confirm toggles presence. Joining calls changeTank with an empty direction, which
			// keeps the current index and builds the model, then hides the Join helper. Leaving
			// destroys the model and shows the helper again.
			if( Input.GetKeyDown(p2Input.confirmKey)){
				GameScore.player2Present = !GameScore.player2Present;

				if(GameScore.player2Present){
					changeTank(2, string.Empty);
					p2Card.transform.FindChild("helpPoint").gameObject.SetActive(false);
				}else{
					Destroy(p2Model);
					p2Card.transform.FindChild("helpPoint").gameObject.SetActive(true);
				}
			}
			if( Input.GetKeyDown(p3Input.confirmKey)){
				GameScore.player3Present = !GameScore.player3Present;

				if(GameScore.player3Present){
					changeTank(3, string.Empty);
					p3Card.transform.FindChild("helpPoint").gameObject.SetActive(false);
				}else{
					Destroy(p3Model);
					p3Card.transform.FindChild("helpPoint").gameObject.SetActive(true);
				}
			}
			if( Input.GetKeyDown(p4Input.confirmKey)){
				GameScore.player4Present = !GameScore.player4Present;

				if(GameScore.player4Present){
					changeTank(4, string.Empty);
					p4Card.transform.FindChild("helpPoint").gameObject.SetActive(false);
				}else{
					Destroy(p4Model);
					p4Card.transform.FindChild("helpPoint").gameObject.SetActive(true);
				}
			}

			// Player 1 is set present in SpawnLobby and never toggled here, so this check always
			// passes.
			if( Input.GetKeyDown(p1Input.leftKey) && GameScore.player1Present){
				changeTank(1, "left");
			}
			if( Input.GetKeyDown(p1Input.rightKey) && GameScore.player1Present){
				changeTank(1, "right");
			}

			if( Input.GetKeyDown(p2Input.leftKey) && GameScore.player2Present){
				changeTank(2, "left");
			}
			if( Input.GetKeyDown(p2Input.rightKey) && GameScore.player2Present){
				changeTank(2, "right");
			}

			if( Input.GetKeyDown(p3Input.leftKey) && GameScore.player3Present){
				changeTank(3, "left");
			}
			if( Input.GetKeyDown(p3Input.rightKey) && GameScore.player3Present){
				changeTank(3, "right");
			}

			if( Input.GetKeyDown(p4Input.leftKey) && GameScore.player4Present){
				changeTank(4, "left");
			}
			if( Input.GetKeyDown(p4Input.rightKey) && GameScore.player4Present){
				changeTank(4, "right");
			}

			// Back: disconnects, resets the main menu selection, shows the main menu, stops input
			// handling and destroys the lobby objects.
			if( KeyHandler.escapeKey){
				PhotonNetwork.Disconnect();
				GetComponent<MainMenu>().selectedButton = 0;
				GetComponent<MainMenu>().spawnMainMenu("Main");
				okStart = false;
				Destroy(menuHolder);
			}
			if( KeyHandler.startKey){
				startGame ();
			}

			// Clicking the object named "StartGame" in spawnTitle starts the game the same way as
			// the start key.
			if( Input.GetMouseButtonDown(0)){
				if( CheckWhatWeClickedOn.byName() == "StartGame" ){
					startGame ();
				}
			}
		}
	}


	/// <summary>
	/// Moves a player's tank index one step and wraps it: with 5 tanks, left from 0 gives 4 and
	/// right from 4 gives 0. An empty dir keeps the index, and the model and colour are still
	/// rebuilt.
	/// </summary>
	void changeTank (int player, string dir ) {

		int newTankint = 0;
		GameObject cardPrefab = null;

		if(player==1){
			cardPrefab = p1Card;
			newTankint = GameScore.p1SelectedTank;
		}
		if(player==2){
			cardPrefab = p2Card;
			newTankint = GameScore.p2SelectedTank;
		}
		if(player==3){
			cardPrefab = p3Card;
			newTankint = GameScore.p3SelectedTank;
		}
		if(player==4){
			cardPrefab = p4Card;
			newTankint = GameScore.p4SelectedTank;
		}

		if(dir=="left"){
			newTankint--;
			if(newTankint<0){
				newTankint = tankList.Count-1;
			}
		}

		if(dir=="right"){
			newTankint++;
			if(newTankint>(tankList.Count-1)){
				newTankint = 0;
			}
		}

		if(player==1){
			GameScore.p1SelectedTank = newTankint;
		}
		if(player==2){
			GameScore.p2SelectedTank = newTankint;
		}
		if(player==3){
			GameScore.p3SelectedTank = newTankint;
		}
		if(player==4){
			GameScore.p4SelectedTank = newTankint;
		}


		// Reloads all four tanks, so the pNTank field read below reflects the new index.
		setupPlayerTanks ();

		// With no tanks in the list, the model and colour are not rebuilt.
		if(tankList.Count>0){
			createTankModel (player, cardPrefab.transform.FindChild("model").gameObject );

			if(player==1){
				cardPrefab.transform.FindChild("bkg").GetComponent<MeshRenderer>().material.color = ColorHandler.getColor(p1Tank.colHull);
			}
			if(player==2){
				cardPrefab.transform.FindChild("bkg").GetComponent<MeshRenderer>().material.color = ColorHandler.getColor(p2Tank.colHull);
			}
			if(player==3){
				cardPrefab.transform.FindChild("bkg").GetComponent<MeshRenderer>().material.color = ColorHandler.getColor(p3Tank.colHull);
			}
			if(player==4){
				cardPrefab.transform.FindChild("bkg").GetComponent<MeshRenderer>().material.color = ColorHandler.getColor(p4Tank.colHull);
			}
			
		}			

	}


	void startGame () {
		// Hands GameScore the final join state of all four players before the scene loads.
		GameScore.setupNewLocalGame(GameScore.player1Present,GameScore.player2Present,GameScore.player3Present,GameScore.player4Present);

		// With automaticallySyncScene on, the scene is loaded through PhotonNetwork.LoadLevel
		// within the offline room.
		PhotonNetwork.automaticallySyncScene = true;
		PhotonNetwork.LoadLevel("Game");
	}
}
