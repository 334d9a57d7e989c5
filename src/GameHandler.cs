/*
 * Runs one stage of play: ForcedStart collects Factory laser blocks, spawns tanks for the present
 * players and builds the HUD, then sets okStart so Update and FixedUpdate begin work. Update
 * handles the pause popup and the clock, and on the master client it runs the laser cycle.
 * FixedUpdate shows the clock and, on the master or in a local game, ends the stage when all
 * Player-tagged objects are gone, the clock runs out, or no enemies remain. Ending goes through
 * RPCs, so every client runs the countdown, the report and the scene load, while GameScore holds
 * lives and stage across loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameHandler : Photon.MonoBehaviour
{
	private float playerSize = 1f;
	/// <summary>
	/// Set once the stage is ending; it stops Update and the end-of-stage checks in FixedUpdate
	/// while the countdown plays.
	/// </summary>
	private bool loadingNext = false;

	private GameObject guiTimer;
	private GameObject guiCountdown;

	/// <summary>
	/// Refreshed by updateBugsLeft; FixedUpdate treats 0 as stage cleared.
	/// </summary>
	private int bugsLeft = 1;
	/// <summary>
	/// Seconds left on the stage clock; once it drops below 0, a life is lost.
	/// </summary>
	private float gameTime = 100f;
	private float countdownTimer = 3f;

	private TankClass p1Tank;
	private TankClass p2Tank;
	private TankClass p3Tank;
	private TankClass p4Tank;

	private string levelTheme;
	/// <summary>
	/// Master-client laser clock, driving the on/off cycle in Update.
	/// </summary>
	private float laserTimer= 0f;
	private bool lasersOn = false;
	private bool laserPrewarmed = false;

	private List<GameObject> laserList = new List<GameObject>();

	/// <summary>
	/// Keeps Update and FixedUpdate idle until ForcedStart has finished; cleared again when the
	/// report shows or the game ends.
	/// </summary>
	private bool okStart = false;

	private bool networkGame = false;

	private GameObject escPopup;
	private bool inEscPopup = false;
	
	/// <summary>
	/// Must run before Update or FixedUpdate do anything, since okStart is set only at its end. In
	/// a network game each client spawns only the slot that matches its own Photon player, using
	/// its own p1SelectedTank; in a local game every present slot is spawned while lives remain.
	/// </summary>
	public void ForcedStart(string levelTheme)
	{
		networkGame = GameScore.isNetworkGame;
		this.levelTheme = levelTheme;

		if(this.levelTheme == "Factory")
		{
			// Laser blocks are gathered once here; toggleLasers works only on this list, so blocks
			// added later are not switched.
			foreach (GameObject temp in GameObject.FindGameObjectsWithTag("Block"))
			{
				if(temp.GetComponent<BlockScript>() != null && temp.GetComponent<BlockScript>().type == "Laser")
				{
					laserList.Add (temp.gameObject);
				}
			}
		}

		if (GameScore.player1Present)
		{
			if(networkGame)
			{
				// getActivatorFromID maps this client's Photon ID to slot 1–4, or to 0 when it
				// matches none, in which case nothing spawns.
				int activator = GameScore.getActivatorFromID(PhotonNetwork.player.ID);
				if(activator == 1)
				{
					p1Tank = SaveLoad.LoadTank(GameScore.p1SelectedTank);
					spawnPlayer(1, new Vector3(8f, 0f, 112f));
				}
			}
			else
			{
				if(GameScore.lives > 0)
				{
					p1Tank = SaveLoad.LoadTank(GameScore.p1SelectedTank);
					spawnPlayer(1, new Vector3(8f, 0f, 112f));
				}
			}
		}

		if (GameScore.player2Present)
		{
			if(networkGame)
			{
				int activator = GameScore.getActivatorFromID(PhotonNetwork.player.ID);
				if(activator == 2)
				{
					p2Tank = SaveLoad.LoadTank(GameScore.p1SelectedTank);
					spawnPlayer(2, new Vector3(152f, 0f, 112f));
				}
			}
			else
			{
				if(GameScore.lives > 0)
				{
					p2Tank = SaveLoad.LoadTank(GameScore.p2SelectedTank);
					spawnPlayer(2, new Vector3(152f, 0f, 112f));
				}
			}

		}
		if (GameScore.player3Present)
		{
			if(networkGame)
			{
				int activator = GameScore.getActivatorFromID(PhotonNetwork.player.ID);
				if(activator == 3)
				{
					p3Tank = SaveLoad.LoadTank(GameScore.p1SelectedTank);
					spawnPlayer(3, new Vector3(8f, 0f, 8f));
				}
			}
			else
			{
				if(GameScore.lives > 0)
				{
					p3Tank = SaveLoad.LoadTank(GameScore.p3SelectedTank);
					spawnPlayer(3, new Vector3(8f, 0f, 8f));
				}
			}
		}
		if (GameScore.player4Present)
		{
			if(networkGame)
			{
				int activator = GameScore.getActivatorFromID(PhotonNetwork.player.ID);
				if(activator == 4)
				{
					p4Tank = SaveLoad.LoadTank(GameScore.p1SelectedTank);
					spawnPlayer(4, new Vector3(152f, 0f, 8f));
				}
			}
			else
			{
				if(GameScore.lives > 0)
				{
					p4Tank = SaveLoad.LoadTank(GameScore.p4SelectedTank);
					spawnPlayer(4, new Vector3(152f, 0f, 8f));
				}
			}
		}

		// setupGameGui runs first because updateBugsLeft and the timer lookup below find their
		// objects under guiCam.
		GetComponent<GuiHandler>().setupGameGui();
		updateBugsLeft();
		guiTimer = Camera.main.transform.FindChild("guiCam").FindChild("GUI_Timer").gameObject;
		okStart = true;

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!loadingNext && okStart)
		{
			if (Input.GetKey ("z") && GameDevMode.gamedevModeActive)
			{
				spawnReport ();
			}

			// inEscPopup keeps a held Escape from opening popups again and again until removePopup
			// clears it; any leftover popup is destroyed before a new one is made.
			if(KeyHandler.escapeKey && !inEscPopup)
			{
				//Pause menu
				inEscPopup = true;
				if(escPopup != null)
				{
					GameObject.Destroy(escPopup);
				}
				escPopup = GameObject.Instantiate(Resources.Load<GameObject>("Gui/Gui_EscPopup"));
				escPopup.transform.parent = Camera.main.transform;
				escPopup.transform.localRotation = Quaternion.identity;
				escPopup.transform.localPosition = new Vector3(0,0,3);
			}


			// The clock counts down on every client, but only the master or a local game acts on
			// it in FixedUpdate.
			gameTime -= Time.deltaTime;


			if(PhotonNetwork.isMasterClient)
			{
				if(levelTheme == "Factory")
				{
					laserTimer += Time.deltaTime;

					// Cycle traced from laserTimer 0: past 3 s the lasers are prewarmed; past 5 s
					// they switch on and the timer jumps to 3, so 2 s later they switch off and
					// the timer resets to 0. Lasers are off for about 5 s, with a warning at 3 s,
					// and on for about 2 s.
					if(laserTimer > 3f && !laserPrewarmed && !lasersOn)
					{
						photonView.RPC("toggleLasers", PhotonTargets.All, false, true);
						laserPrewarmed = true;
					}
					if(laserTimer > 5f)
					{
						//activate
						lasersOn = !lasersOn;
						photonView.RPC("toggleLasers", PhotonTargets.All, lasersOn, false);
						laserPrewarmed = false;
						if(lasersOn)
						{
							laserTimer = 3f;
						}
						else
						{
							laserTimer = 0f;
						}
					}
				}
			}
		}
	}

	void FixedUpdate()
	{
		// Only the master client, or the single machine in a local game, decides when the stage
		// ends; other clients just show the clock and the countdown.
		if (okStart)
		{
			TextHandler.addText(guiTimer, "Time: " + gameTime.ToString("F0"), 1);

			if (loadingNext)
			{
				if (guiCountdown != null)
				{
					// countdownTimer starts at 3 and is shown rounded to whole seconds while the
					// three countdown sounds play.
					countdownTimer -= Time.deltaTime;
					TextHandler.addText(guiCountdown, countdownTimer.ToString("F0"), 1);
				}
			}
			if (!loadingNext)
			{
				if (PhotonNetwork.isMasterClient || GameScore.isNetworkGame == false) {
					if (GameObject.FindGameObjectsWithTag ("Player").Length == 0) {
						// An RPC to All runs on this client at once, so the lives check just below
						// already sees the reduced count. Example: lives 3 drops to 2, so the
						// countdown shows and nextLevel runs after 3 s; lives 1 drops to 0, so
						// nextLevel runs after 1 s and sends gameOver.
						photonView.RPC ("updateLives", PhotonTargets.All);
						loadingNext = true;
						if (GameScore.lives > 0) {
							photonView.RPC ("setupCountdown", PhotonTargets.All);
							Invoke ("nextLevel", 3f);
						} else {
							Invoke ("nextLevel", 1f);
						}
					}
					// Running out of time costs a life the same way as losing all tanks.
					if (gameTime < 0f) {
						photonView.RPC("updateLives", PhotonTargets.All);
						loadingNext = true;
						if (GameScore.lives > 0) {
							photonView.RPC ("setupCountdown", PhotonTargets.All);
							Invoke ("nextLevel", 3f);
						} else {
							Invoke ("nextLevel", 1f);
						}
					}

					// A cleared stage costs no life: after the 3 s countdown, spawnReport shows
					// the report on every client.
					if (bugsLeft == 0) {
						photonView.RPC ("setupCountdown", PhotonTargets.All);
						Invoke ("spawnReport", 3f);
					}
				}
			}
		}

	}

	/// <summary>
	/// Runs on every client, so each keeps the same lives and stage number, which
	/// GameScore.updateLives also rolls back by one.
	/// </summary>
	[PunRPC]
	public void updateLives()
	{
		GameScore.updateLives (-1);
	}

	/// <summary>
	/// Also sets loadingNext on clients that did not run the end check, so their Update stops too;
	/// fades the music and plays the countdown sound at 0, 1 and 2 s.
	/// </summary>
	[PunRPC]
	void setupCountdown()
	{
		spawnGuiCountdown ();
		loadingNext = true;
		GameObject.Find ("MusicPlayer").AddComponent<AudioFadeOut> ();
		playCountdownSound ();
		Invoke ("playCountdownSound", 1.0f);
		Invoke ("playCountdownSound", 2.0f);
	}

	void playCountdownSound()
	{
		SoundHandler.playSound (GameObject.Find ("SoundPlayer"), "Countdown", false, false, false);
	}

	/// <summary>
	/// Creates the tank through PhotonNetwork.Instantiate so other clients see it, then moves and
	/// scales it, hands it the loaded TankClass for its slot and records the object in GameScore.
	/// </summary>
	void spawnPlayer(int player, Vector3 spawnPoint)
	{
		GameObject temp = PhotonNetwork.Instantiate("Controller/PlayerController", Vector3.zero, Quaternion.identity, 0);
		temp.transform.position = spawnPoint;
		temp.transform.localScale = new Vector3(playerSize, playerSize, playerSize);
		temp.name = "Player";
		if (player == 1)
		{
			temp.GetComponent<PlayerScript>().theTank = p1Tank;
		}
		if (player == 2)
		{
			temp.GetComponent<PlayerScript>().theTank = p2Tank;
		}
		if (player == 3)
		{
			temp.GetComponent<PlayerScript>().theTank = p3Tank;
		}
		if (player == 4)
		{
			temp.GetComponent<PlayerScript>().theTank = p4Tank;
		}
		temp.GetComponent<PlayerScript>().playerNum = player;

		if (player == 1)
		{
			GameScore.p1Tank = temp;
		}
		if (player == 2)
		{
			GameScore.p2Tank = temp;
		}
		if (player == 3)
		{
			GameScore.p3Tank = temp;
		}
		if (player == 4)
		{
			GameScore.p4Tank = temp;
		}

	}

	public void updateBugsLeft()
	{
		// Counts the Enemy-tagged objects now in the scene and shows that count on the bugs HUD
		// text.
		bugsLeft = GameObject.FindGameObjectsWithTag ("Enemy").Length;
		GameObject tempText = Camera.main.transform.FindChild ("guiCam").FindChild ("GUI_BugsLeft").FindChild ("text").gameObject;
		TextHandler.addText (tempText, "Bugs: " + bugsLeft, 1);
	}

	/// <summary>
	/// Reached after the clear countdown or, in dev mode, by holding z.
	/// </summary>
	void spawnReport()
	{
		photonView.RPC ("rpcSpawnReport", PhotonTargets.All);
	}

	/// <summary>
	/// Runs on every client. Clearing okStart stops Update and FixedUpdate; the level, effects and
	/// clock/bug HUD are then removed, the report is shown, and the player panels are moved into a
	/// grid. Only the master removes players over the network and schedules nextLevel. Rewards
	/// equal the stage number (stage 7 gives 7 gold and 7 exp) and are always booked to slot 1 on
	/// each client.
	/// </summary>
	[PunRPC]
	void rpcSpawnReport()
	{
		okStart = false;
		GetComponent<GameSetup> ().removeLevel ();
		SoundHandler.playSound(GameObject.Find("SoundPlayer"), "Fanfare", false, false, false);
		if (PhotonNetwork.isMasterClient)
		{
			GetComponent<GameSetup> ().removeLevel ();
		}
		GameObject.Destroy (guiCountdown);
		if(PhotonNetwork.isMasterClient)
		{
			foreach (GameObject temp in GameObject.FindGameObjectsWithTag("Player"))
			{
				temp.GetComponent<PlayerScript>().photonView.RPC("removeMe", PhotonTargets.All);
			}
		}
		GameObject.Destroy (GameObject.Find ("fxHolder"));
		GameObject.Destroy (Camera.main.transform.FindChild ("guiCam").FindChild ("GUI_BugsLeft").gameObject);
		GameObject.Destroy (Camera.main.transform.FindChild ("guiCam").FindChild ("GUI_Timer").gameObject);


		int level = GameScore.currentLevel;

		GameObject tempObj = GameObject.Instantiate(Resources.Load<GameObject>("GUI/Gui_ReportTitle"));
		tempObj.transform.parent = Camera.main.transform.FindChild ("guiCam");
		tempObj.transform.localPosition = new Vector3(0,ScreenSize.height - 10, 10);
		tempObj.transform.localRotation = Quaternion.Euler(0, 0, 0);

		TextHandler.addText (tempObj.transform.FindChild("title").gameObject, "Stage " + level + " Complete",1);
		TextHandler.addText (tempObj.transform.FindChild("gold").gameObject, "Gold +" + level, 1);
		TextHandler.addText (tempObj.transform.FindChild("exp").gameObject,  "Exp +" + level, 1);


		// Panels are laid out two per row, with slots 1 and 3 on the left and slots 2 and 4 on the
		// right.
		if(GameScore.player1Present)
		{
			GameObject temp = Camera.main.transform.FindChild("guiCam").FindChild ("GUI_Player1").gameObject;
			temp.transform.localPosition = new Vector3(-60, 10, 30);
			temp.transform.FindChild("AvatarHolder").transform.localScale = new Vector3(3,3,3);
			temp.transform.FindChild("AvatarHolder").transform.localPosition = new Vector3(60,-30,10);
		}
		if(GameScore.player2Present)
		{
			GameObject temp = Camera.main.transform.FindChild("guiCam").FindChild ("GUI_Player2").gameObject;
			temp.transform.localPosition = new Vector3(45, 10, 30);
			temp.transform.FindChild("AvatarHolder").transform.localScale = new Vector3(3,3,3);
			temp.transform.FindChild("AvatarHolder").transform.localPosition = new Vector3(-32,-30,10);
		}
		if(GameScore.player3Present)
		{
			GameObject temp = Camera.main.transform.FindChild("guiCam").FindChild ("GUI_Player3").gameObject;
			temp.transform.localPosition = new Vector3(-60, -25, 30);
			temp.transform.FindChild("AvatarHolder").transform.localScale = new Vector3(3,3,3);
			temp.transform.FindChild("AvatarHolder").transform.localPosition = new Vector3(60,-30,10);
		}
		if(GameScore.player4Present)
		{
			GameObject temp = Camera.main.transform.FindChild("guiCam").FindChild ("GUI_Player4").gameObject;
			temp.transform.localPosition = new Vector3(45, -25, 30);
			temp.transform.FindChild("AvatarHolder").transform.localScale = new Vector3(3,3,3);
			temp.transform.FindChild("AvatarHolder").transform.localPosition = new Vector3(-32,-30,10);
		}

		GameScore.updatePlayerCoins(1, level);
		GameScore.updateExp(1, level);

		if (PhotonNetwork.isMasterClient)
		{
			Invoke ("nextLevel", 3f);
		}
	}

	/// <summary>
	/// Called only through Invoke on the machine that ended the stage, so a single RPC goes out.
	/// </summary>
	public void nextLevel()
	{
		if (GameScore.lives > 0)
		{
			photonView.RPC ("rpcNextLevel", PhotonTargets.All);


		}
		else
		{
			photonView.RPC("gameOver", PhotonTargets.All, false);
		}
	}

	[PunRPC]
	void rpcNextLevel()
	{
		// Paired with the rollback in GameScore.updateLives: after a death, stage 5 becomes 4 and
		// then 5 again, so the stage replays; a clear moves 5 to 6. After stage 30 the value
		// reaches 31 and GameOver loads.
		GameScore.currentLevel ++;
		// With automaticallySyncScene on, the other clients follow a LoadLevel made by the master.
		PhotonNetwork.automaticallySyncScene = true;
		if (GameScore.currentLevel <= 30)
		{
			PhotonNetwork.LoadLevel("Game");
		}
		else
		{
			PhotonNetwork.LoadLevel("GameOver");
		}
	}

	/// <summary>
	/// dropped tells GameOverScript to show the dropped message.
	/// </summary>
	[PunRPC]
	public void gameOver(bool dropped)
	{
		GameScore.playerDropped = dropped;

		PhotonNetwork.LoadLevel("GameOver");

	}




	void spawnGuiCountdown()
	{
		guiCountdown = GameObject.Instantiate (Resources.Load<GameObject> ("GUI/Gui_CountdownTimer"));
		guiCountdown.transform.parent = Camera.main.transform.FindChild ("guiCam");
		guiCountdown.transform.localPosition = new Vector3 (0, 2, 10);
		guiCountdown.transform.localRotation = Quaternion.Euler (0, 0, 0);
		guiCountdown.transform.localScale = new Vector3 (2, 2, 2);
		guiCountdown.name = "GUI_Countdown";
	}

	/// <summary>
	/// A prewarm call ignores on; switching on plays the laser sound once for all blocks. Null
	/// entries are skipped, since listed blocks can be destroyed during play.
	/// </summary>
	[PunRPC]
	void toggleLasers(bool on, bool prewarm)
	{
		if(on && !prewarm)
		{
			SoundHandler.playSound(GameObject.Find ("SoundPlayer"), "Laser", false, false, false);
		}

		for (int i = 0; i < laserList.Count; i++)
		{
			if (laserList[i] != null)
			{
				if (!prewarm)
				{
					laserList[i].GetComponent<BlockScript> ().toggleLasers (on);
				}
				else if (prewarm)
				{
					laserList[i].GetComponent<BlockScript> ().prewarmLasers ();
				}
			}

		}
	}

	/// <summary>
	/// Any player leaving ends the game for everyone, marked as dropped; AllViaServer routes the
	/// call through the server back to every client, this one included.
	/// </summary>
	public void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		photonView.RPC ("gameOver", PhotonTargets.AllViaServer, true);
		okStart = false;
	}

	/// <summary>
	/// Leaving by choice is reported the same way, as a dropped game.
	/// </summary>
	public void exitGame()
	{
		photonView.RPC ("gameOver", PhotonTargets.AllViaServer, true);
		okStart = false;
	}

	/// <summary>
	/// Lets Escape open the pause popup again.
	/// </summary>
	public void removePopup()
	{
		inEscPopup = false;
	}




}
