/*
 * Static game-wide state that persists across scene loads: mode, stage, lives, and the kills,
 * selected tank, presence, Photon ID and tank object for slots 1 to 4. The setup methods are
 * called before a game starts. The update methods change kills, lives, gold and exp and refresh
 * the matching HUD text under the main camera's guiCam. Gold, exp and level are read and saved
 * through SaveLoad and PlayerStats rather than held here.
 */
using UnityEngine;

public class GameScore : MonoBehaviour
{
	public static bool isNetworkGame;
	public static bool singlePlayer;
	public static int currentLevel = 1;
	public static int numPlayers = 1;
	public static int lives = 3;
	public static bool playerDropped;

	public static int p1Kills = 0;
	public static int p1Coins = 0;
	public static int p1SelectedTank = 0;
	public static bool player1Present = false;
	public static int p1ID = 0;
	public static string p1Name = "Player1";
	public static GameObject p1Tank;

	public static int p2Kills = 0;
	public static int p2Coins = 0;
	public static int p2SelectedTank = 0;
	public static bool player2Present = false;
	public static int p2ID = 0;
	public static string p2Name = "Player2";
	public static GameObject p2Tank;

	public static int p3Kills = 0;
	public static int p3Coins = 0;
	public static int p3SelectedTank = 0;
	public static bool player3Present = false;
	public static int p3ID = 0;
	public static string p3Name = "Player3";
	public static GameObject p3Tank;

	public static int p4Kills = 0;
	public static int p4Coins = 0;
	public static int p4SelectedTank = 0;
	public static bool player4Present = false;
	public static int p4ID = 0;
	public static string p4Name = "Player4";
	public static GameObject p4Tank;

	/// <summary>
	/// Adds to the kill count of slot 1–4 and shows the new total on that slot's panel; any other
	/// player number changes no count and shows 0.
	/// </summary>
	public static void updatePlayerScore(int player, int score)
	{
		int tempScore = 0;
		if (player == 1)
		{
			p1Kills += score;
			tempScore = p1Kills;
		}
		if (player == 2)
		{
			p2Kills += score;
			tempScore = p2Kills;
		}
		if (player == 3)
		{
			p3Kills += score;
			tempScore = p3Kills;
		}
		if (player == 4)
		{
			p4Kills += score;
			tempScore = p4Kills;
		}
		GameObject guiKill =  Camera.main.transform.FindChild ("guiCam").FindChild("GUI_Player" + player.ToString()).FindChild ("kills").gameObject;
		TextHandler.addText(guiKill, "Kills: " + tempScore.ToString(), 1);
	}
	
	/// <summary>
	/// Gold is kept in the saved stats: score is added to the saved gold and written back under
	/// slot 1, but only when positive. Example: with 40 saved, a score of 7 saves and shows 47,
	/// while a score of 0 saves nothing and shows 40. The panel is updated only if guiCam and that
	/// slot's panel exist.
	/// </summary>
	public static void updatePlayerCoins(int player, int score)
	{
		int tempScore = 0;

		tempScore = score + SaveLoad.LoadPlayerStats().gold;

		if (score > 0)
		{
			PlayerStats.addStats (1, "gold", tempScore);
		}


		if(Camera.main.transform.FindChild ("guiCam") != null && Camera.main.transform.FindChild ("guiCam").FindChild("GUI_Player"+ player) != null)
		{
			GameObject guiCoins =  Camera.main.transform.FindChild ("guiCam").FindChild("GUI_Player" + player.ToString()).FindChild ("coins").gameObject;
			TextHandler.addText(guiCoins, "x " + tempScore.ToString(), 1);
		}

	}

	/// <summary>
	/// In a local game only slot 1 earns exp. At most one level is gained per call, with the
	/// surplus carried over: if levelUp(4) were 100, level 4 with 90 exp gaining 20 becomes level 5
	/// with 10. Level 50 is the cap, and reaching it unlocks the Steam achievement.
	/// </summary>
	public static void updateExp(int player, int exp)
	{
		if((!isNetworkGame && player == 1) || isNetworkGame)
		{
			PlayerStatsClass tempStats = SaveLoad.LoadPlayerStats ();

			GameObject guiLvl = Camera.main.transform.FindChild ("guiCam").FindChild ("GUI_Player" + player.ToString()).gameObject;
		
			int newExp = SaveLoad.LoadPlayerStats ().exp;
		
			newExp += exp;
		
			int lvl = tempStats.lvl;
			int maxExp = LevelUpClass.levelUp (lvl);
		
			if (newExp >= maxExp && lvl < 50)
			{
				newExp -= maxExp;
				lvl++;
				maxExp = LevelUpClass.levelUp (lvl);
				SoundHandler.playSound (GameObject.Find ("SoundPlayer"), "LevelUp", false, false, false);
				if (lvl >= 50)
				{
					SteamScript.unlockAchievement ("ACH_LVL");
				}
			}
		
			ProgressBarHandler.updateProgressBarLength (guiLvl.transform.FindChild ("ProgressBar").gameObject, newExp, maxExp, lvl);
			TextHandler.addText (guiLvl.transform.FindChild ("lvl").gameObject, "" + lvl, 1);

			// Reaching level 50 is saved; once at level 50 nothing more is.
			if (exp > 0 && tempStats.lvl < 50)
			{
				PlayerStats.addStats (1, "exp", newExp);
				PlayerStats.addStats (1, "lvl", lvl);
			}

		}


	}

	/// <summary>
	/// Player 0 means no slot, so nothing is shown; otherwise the slot's avatar gets a Broken
	/// effect and its AnimNoise switches to Rotate.
	/// </summary>
	public static void killPlayer(int player)
	{
		if (player != 0)
		{
			GameObject guiTemp = Camera.main.transform.FindChild ("guiCam").FindChild ("GUI_Player" + player).gameObject;

			FxManager.spawnFX (new Vector3 (0, 5.0f, -8f), Quaternion.identity, "Broken", guiTemp.transform.FindChild ("AvatarHolder").gameObject);
			guiTemp.transform.FindChild ("AvatarHolder").FindChild("playerAvatar").GetComponent<AnimNoise>().type = "Rotate";
		}


	}

	/// <summary>
	/// Adds score, which GameHandler passes as -1, to the shared lives and refreshes the Lives
	/// text.
	/// </summary>
	public static void updateLives(int score)
	{
		lives += score;
		GameObject gui =  Camera.main.transform.FindChild ("guiCam").FindChild("GUI_Lives").FindChild ("text").gameObject;
		TextHandler.addText(gui, "Lives: " + lives, 1);



		// A lost life rolls the stage back by one, so that rpcNextLevel's increment replays the
		// same stage; the last one does not, so game over shows the stage reached.
		if (score == -1 && lives > 0)
		{
			//dead
			currentLevel --;
		}
	}

	/// <summary>
	/// Clears only kills and coins; the setup methods reset lives, stage and presence.
	/// </summary>
	public static void resetScore()
	{
		p1Kills = 0;
		p1Coins = 0;

		p2Kills = 0;
		p2Coins = 0;

		p3Kills = 0;
		p3Coins = 0;

		p4Kills = 0;
		p4Coins = 0;
	}

	/// <summary>
	/// Network game: slots fill in order, so 3 players mark slots 1–3 present and leave slot 4
	/// empty. Lives and stage restart at 3 and 1.
	/// </summary>
	public static void setupNewGame(int players)
	{
		numPlayers = players;
		isNetworkGame = true;
		singlePlayer = false;
		playerDropped = false;

		lives = 3;

		player1Present = players >= 1;
		player2Present = players >= 2;
		player3Present = players >= 3;
		player4Present = players >= 4;

		currentLevel = 1;
	}

	/// <summary>
	/// Local game with any chosen slots; singlePlayer is set only when slot 1 is the only player
	/// present.
	/// </summary>
	public static void setupNewLocalGame(bool player1, bool player2, bool player3, bool player4)
	{
		isNetworkGame = false;
		singlePlayer = false;
		playerDropped = false;
		
		lives = 3;

		player1Present = player1;
		player2Present = player2;
		player3Present = player3;
		player4Present = player4;

		numPlayers = getNumPlayers ();

		currentLevel = 1;

		if(player1 && numPlayers == 1)
		{
			singlePlayer = true;
		}

	}

	public static int getNumPlayers()
	{
		int temp = 0;
		if(player1Present)
			temp ++;
		if(player2Present)
			temp ++;
		if(player3Present)
			temp ++;
		if(player4Present)
			temp ++;

		return temp;
	}

	/// <summary>
	/// Checks the slots in order and the last match wins, so if two slots share an ID the higher
	/// slot is returned; no match gives 0.
	/// </summary>
	public static int getActivatorFromID(int id)
	{
		int temp = 0;
		if(id == p1ID)
		{
			temp = 1;
		}
		if(id == p2ID)
		{
			temp = 2;
		}
		if(id == p3ID)
		{
			temp = 3;
		}
		if(id == p4ID)
		{
			temp = 4;
		}
		return temp;
	}
}
