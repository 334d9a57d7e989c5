/*
 * Moves a coin effect at 250 units per second toward the player's "coins" GUI element; ForcedStart
 * must set the target first. Within 3 units it adds one coin, spawns a glimmer and destroys
 * itself.
 */
using UnityEngine;

public class FxCoinScript : MonoBehaviour
{
	private float speed = 250;
	
	private Vector3 endPos;
	
	private int player;
	
	public void ForcedStart(int player)
	{
		this.player = player;
		
		endPos = Camera.main.transform.FindChild("guiCam").FindChild("GUI_Player" + player).FindChild("coins").position;
	}
	
	void Update()
	{		
		transform.position = Vector3.MoveTowards(transform.position, endPos, speed*Time.deltaTime);
		
		if(Vector3.Distance(transform.position, endPos) < 3.0f)
		{
			// Arrived
			GameScore.updatePlayerCoins(player, 1);
			
			FxManager.spawnFX(transform.position, Quaternion.Euler(-90, 0, 0), "CoinGlimmer", null);
			
			Destroy(gameObject);
		}
	}
}
