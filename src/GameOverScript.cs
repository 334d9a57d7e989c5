/*
 * Closes the network session, pays a one-time gold bonus based on the stage reached and shows it,
 * then returns to the main menu after 3 s or on Escape. Bonus tiers: stage 30 or more gives 100,
 * 20–29 gives 50, 10–19 gives 10, and below 10 gives nothing, so stage 24 earns 50.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class GameOverScript : MonoBehaviour {


	private float timer = 0;

	private int reachedLevel = 1;

	void Start ()
	{
		if(PhotonNetwork.inRoom)
		{
			PhotonNetwork.LeaveRoom();
		}
		if(PhotonNetwork.connected)
		{
			PhotonNetwork.Disconnect();
		}
	
		reachedLevel = GameScore.currentLevel;
		int goldEarned = 0;

		if(reachedLevel >= 30)
		{
			goldEarned = 100;
		}
		else if(reachedLevel >= 20)
		{
			goldEarned = 50;
		}
		else if(reachedLevel >= 10)
		{
			goldEarned = 10;
		}

		GameScore.updatePlayerCoins (1, goldEarned);

		TextHandler.addText (GameObject.Find("Gui_Status").gameObject, "Reached Level: " + reachedLevel + "\n" + goldEarned + " Gold rewarded!",1);




		//Player dropped?
		if(GameScore.playerDropped)
		{
			TextHandler.addText(GameObject.Find ("Gui_Dropped").gameObject, "Player Dropped!", 1);
			// Cleared so the next game does not show the message.
			GameScore.playerDropped = false;
		}


	}

	void Update()
	{
		timer += Time.deltaTime;

		if (timer > 3f)
		{
			SceneManager.LoadScene("MainMenu");
		}

		if (KeyHandler.escapeKey)
		{
			SceneManager.LoadScene ("MainMenu");
		}
	}
}
