/*
 * Drives a networked bug that walks tile to tile on a grid. setBugType or ForcedStart sets its
 * speed and builds an animated model, and the master client enables movement after a random delay
 * of 1 to 3 seconds. Update then keeps picking a free neighbouring tile using downward raycasts
 * and steers the CharacterController to that tile's centre, while OnPhotonSerializeView syncs the
 * staying flag. kill broadcasts rpcKill, which scores the kill, plays effects and destroys the
 * object, or makes Bomb bugs explode against blocks, enemies and players within one tile. Touching
 * a moving block's leading trigger starts the kill, and mud halves speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyScript : Photon.MonoBehaviour
{
	// Grid
	private int gridHeight;
	private float tileSize;
	
	// Transform
	private Transform theTransform;
	private CharacterController theController;
	
	/// <summary>
	/// Update and FixedUpdate do nothing until this is set, and only okStartNow sets it; that is
	/// scheduled only on the master client, so on other clients the movement logic here never runs.
	/// </summary>
	private bool okStart = false;
	
	// Movement
	private float horizontal;
	private float vertical;
	
	// Raytrace
	private bool hitUp;
	private bool hitDown;
	private bool hitLeft;
	private bool hitRight;
	
	// Death
	public bool dead = false;
	/// <summary>
	/// Number of the player credited with the kill; 0 means no player, and addPlayerKills then
	/// skips all scoring. Values 1 to 4 select p1Tank to p4Tank for combos.
	/// </summary>
	private int activator = 0;
	
	// Render bug stuff
	private GameObject theModel;
	
	// Bug values
	public string bugType = "Green";
	private float moveSpeed = 25.0f;
	public bool staying;
	
	/// <summary>
	/// Set by OnTriggerStay while touching Mud and cleared by FixedUpdate each physics step, so it
	/// only stays true while contact lasts.
	/// </summary>
	private bool slowdown = false;

	// Multiplayer
	private GameObject scripts;
	/// <summary>
	/// Photon view ID of the block that caused the death; explode skips pushing this block.
	/// </summary>
	private int killerBlock;

	/// <summary>
	/// Writes staying when this client writes the stream and reads it otherwise; any added field
	/// must be sent and received in the same order on both sides.
	/// </summary>
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
        if (stream.isWriting)
        {
            stream.SendNext(staying);
        }
        else
        {
            this.staying = (bool)stream.ReceiveNext();
        }
	}
	
	/// <summary>
	/// Runs ForcedStart right after setting the type, so the type must be one ForcedStart and
	/// setupModel understand; any other string keeps moveSpeed at its default of 25.
	/// </summary>
	[PunRPC]
	public void setBugType(string bug)
	{
		bugType = bug;
		
		ForcedStart();
	}
	
	public void ForcedStart()
	{	
		scripts = GameObject.Find("Scripts");
		
		tileSize = ScreenSize.tileSize;
		
		theController = gameObject.GetComponent<CharacterController>();
		
		theTransform = transform;
		
		if(bugType == "Green")
		{
			moveSpeed = 12;	
		}
		else if(bugType == "Fly")
		{
			moveSpeed = 15;
		}
		else if(bugType == "Maggot")
		{
			moveSpeed = 8;
		}
		else if(bugType == "Bomb")
		{
			moveSpeed = 10;
		}
	
		if(PhotonNetwork.isMasterClient)
		{
			// The random 1 to 3 second delay gives each bug a different start time.
			Invoke("okStartNow", Random.Range(1.0f, 3.0f));
		}
		
		scripts.GetComponent<GameHandler>().Invoke("updateBugsLeft", 0.2f);
		
		setupModel();
	}
	
	void okStartNow()
	{
		okStart = true;
	}
	
	void setupModel()
	{	
		float modelScale = 0.75f;
			
		// The prefab path is built from the type, so "Fly" loads "Prefabs/Bugs/Bug_Fly_1".
		theModel = Instantiate(Resources.Load<GameObject>("Prefabs/Bugs/Bug_" + bugType + "_1"));
		
		theModel.transform.parent = transform;
		theModel.transform.localPosition = new Vector3(0, 1, 0);
		theModel.transform.localRotation = Quaternion.Euler(0, 180, 0);
		theModel.transform.localScale = new Vector3(modelScale, modelScale, modelScale);
		
		// Smooth animation
		theModel.AddComponent<AnimateFrames>();
		theModel.GetComponent<AnimateFrames>().directoryPath = "Bugs/";
		
		List<string> animList = new List<string>
		{
			"Bug_" + bugType + "_1",
			"Bug_" + bugType + "_2", 
        };
		
		theModel.GetComponent<AnimateFrames>().animList = animList;
		theModel.GetComponent<AnimateFrames>().speed = 0.25f; 
		// The model starts frozen, and FixedUpdate unfreezes it once movement is enabled and the
		// bug is not staying.
		theModel.GetComponent<AnimateFrames>().freeze = true;
	}
	
	/// <summary>
	/// arrived true means a new target is needed. A "Stay" choice makes decideMoveDir set staying
	/// and arrived itself, so this pass clears arrived and waits 2 seconds for tryAgain. If staying
	/// is already true on arrival, no new direction is picked and the bug waits the same way.
	/// </summary>
	void Update()
	{
		if(okStart)
		{
			if(arrived)
			{
				vertical = 0;
				horizontal = 0;
			
				if(!staying)
				{
					// moveDir can become "Stay" here; the next decideMoveDir then excludes no
					// direction as a reversal, so a stuck bug may turn back.
					moveDir = decideMoveDir(); // up down left right
				}
			
				if(staying)
				{
					arrived = false;
					Invoke("tryAgain", 2.0f);
				}
				else
				{
					targetPos = getTargetPos(moveDir);
					
					if(moveDir == "Up") { vertical = 1; }
                    if(moveDir == "Down") { vertical = -1; }
                    if(moveDir == "Right") { horizontal = 1; }
                    if(moveDir == "Left") { horizontal = -1; }

					arrived = false;
				}
			}
		
			if(!arrived)
			{
				if(!staying)
				{
					MoveTowardsTarget(horizontal, vertical);
				
					// Arrival uses 0.2 here while MoveTowardsTarget stops moving under 0.1, so the
					// bug counts as arrived before it stops creeping.
					if(Vector3.Distance(targetPos, transform.position) < 0.2f)
					{
						arrived = true;
					}
				}
			}
		}
	}
	
	private void tryAgain()
	{
		staying = false;
		arrived = true;
	}
	
	/// <summary>
	/// Because physics trigger callbacks follow this step, clearing slowdown here and having
	/// OnTriggerStay set it again keeps the flag true only while the bug is in mud.
	/// </summary>
	void FixedUpdate()
	{
		if(okStart)
		{
			// Do animations insetad
			if(staying)
			{
				theModel.GetComponent<AnimateFrames>().freeze = true;
			}
			else
			{
				theModel.GetComponent<AnimateFrames>().freeze = false;
			}
			
			slowdown = false;
		}
	}
	
	/// <summary>
	/// Turns 10% of the remaining angle per call toward the axis direction, then moves straight at
	/// targetPos, not along that axis. With moveSpeed 12 it covers 12 units per second, or 6 in
	/// mud.
	/// </summary>
	void MoveTowardsTarget(float horizontal, float vertical)
	{		
		// Rotate if we're moving
        if (Mathf.Abs(vertical) > 0f || Mathf.Abs(horizontal) > 0f){
            Vector3 targetDir = new Vector3();
			targetDir.Set(horizontal,0,vertical);
        	targetDir = targetDir.normalized;
                
			Quaternion rotation = Quaternion.LookRotation(targetDir, Vector3.up); 
			if (targetDir.magnitude >0){
                // Dampen towards the target rotation
    	        transform.rotation = Quaternion.Slerp(theTransform.rotation, rotation, 0.1f);
            }
		}
		
		theController = gameObject.GetComponent<CharacterController>();
		Vector3 dif = targetPos - transform.position;
		if(dif.magnitude > 0.1f)
		{
			// Move in that direction
			if(!slowdown)
			{
				dif = dif.normalized*moveSpeed;
			}
			else if(slowdown)
			{
				dif = dif.normalized*moveSpeed*0.5f;
			}
			
			theController.Move(dif*Time.deltaTime);	
		}
		
		// Lock height
		transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
	}
	
	/// <summary>
	/// Sends the RPC only the first time on this instance; dead is set locally too, so repeated
	/// calls from triggers or explosions do nothing more.
	/// </summary>
	public void kill(int activator, int killerBlockId)
	{
		if(!dead)
		{
			photonView.RPC("rpcKill", PhotonTargets.All, activator, killerBlockId);
		}
		
		dead = true;
	}
	
	/// <summary>
	/// Runs on every client. Non-Bomb bugs get a splash, decal and emitter coloured by type; only
	/// Green, Fly and Maggot have one, but all play the squish.
	/// </summary>
	[PunRPC]
	public void rpcKill(int activator, int killerBlockId)
	{
		dead = true;
		killerBlock = killerBlockId;
		this.activator = activator;
		
		if(bugType != "Bomb")
		{
			addPlayerKills();
			
			// Do splash
			if(bugType == "Green")
			{
				FxManager.spawnFX(transform.position + new Vector3(0, 4, 0), Quaternion.Euler(-90, 0, 0), "Splash", null);
				DecalHandler.spawnDecal(this.transform.position, "Splash");
				MeshEmitHandler.startMeshEmitter("DeathEnemy", 40, transform.position+new Vector3(0, 1.5f, 0), 1, 2, 1.5f, false, 0);
			}
			if(bugType == "Fly")
			{
				FxManager.spawnFX(transform.position + new Vector3(0, 4, 0), Quaternion.Euler(-90, 0, 0), "SplashBlue", null);
				DecalHandler.spawnDecal(this.transform.position, "SplashBlue");
				MeshEmitHandler.startMeshEmitter("DeathEnemyBlue", 40, transform.position+new Vector3(0, 1.5f, 0), 1, 2, 1.5f, false, 0);
			}
			if(bugType == "Maggot")
			{
				FxManager.spawnFX(transform.position + new Vector3(0, 4, 0), Quaternion.Euler(-90, 0, 0), "SplashSand", null);
				DecalHandler.spawnDecal(this.transform.position, "SplashSand");
				MeshEmitHandler.startMeshEmitter("DeathEnemySand", 40, transform.position+new Vector3(0, 1.5f, 0), 1, 2, 1.5f, false, 0);
			}
			
			SoundHandler.playSound(gameObject, "Squish", false, true, true);
			
			// The networked object is destroyed only once, by the master client.
			if(PhotonNetwork.isMasterClient)
			{
				PhotonNetwork.Destroy(gameObject);
			}
		}
		else if(bugType == "Bomb")
		{
			addPlayerKills();
			
			// Explode
			explode();
		}
	}
	
	/// <summary>
	/// Only the client that owns the touched player's PhotonView kills that player, so each player
	/// is killed on its own client.
	/// </summary>
	private void OnTriggerEnter(Collider other)
    {
    	if(other.tag == "PlayerTrigger")
    	{
			if(other.GetComponentInParent<PhotonView>().isMine)
			{
    			other.GetComponentInParent<PlayerScript>().kill();
			}
    	}
    }

	private void OnTriggerStay(Collider other)
    {
    	if(other.tag == "Mud")
    	{
			slowdown = true;
    	}
    	
		// A block's trigger counts only while the block moves and the trigger's name equals the
		// block's moveDir, that is, its leading side.
		if(other.tag == "Trigger")
		{
			if(other.GetComponentInParent<BlockScript>().moving)
			{
				string blockDir = other.GetComponentInParent<BlockScript>().moveDir;
				string dir = other.name;
				
				int killerID = other.GetComponentInParent<BlockScript>().activator;
				
				killerBlock = other.GetComponentInParent<PhotonView>().viewID;
				
				// Because && binds tighter than ||, a kill is accepted on the master client for
				// unowned pushes (activator 0), on the client whose player pushed the block, or on
				// any client in a local game.
				if( killerID == 0 && PhotonNetwork.isMasterClient 
				|| GameScore.getActivatorFromID(PhotonNetwork.player.ID) == killerID 
				|| !GameScore.isNetworkGame)
				{
					if(blockDir == dir)
					{
						this.kill(killerID, killerBlock);
						
						other.GetComponentInParent<BlockScript>().slowdown();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Casts straight down from height 10 over the tile one tileSize away; true if any Block or
	/// Enemy collider lies under that point. With tileSize 10 and "Right", the ray starts at (x+10,
	/// 10, z).
	/// </summary>
	private bool checkSurrounding(string dir)
	{
		bool hit = false;
		
		Vector3 diffPos = Vector3.zero;
		
		float offset = tileSize * 1;
		
		if(dir == "Up") { diffPos = new Vector3 (0, 0, offset); }
		if(dir == "Down") { diffPos = new Vector3 (0, 0, -offset); }
		if(dir == "Left") { diffPos = new Vector3 (-offset, 0, 0); }
		if(dir == "Right") { diffPos = new Vector3 (offset, 0, 0); }
		
		Vector3 chkPos = new Vector3(transform.position.x, 10, transform.position.z) + diffPos;
		
		RaycastHit[] hits;
        hits = Physics.RaycastAll(chkPos, Vector3.down);

        foreach (RaycastHit hitInfo in hits)
        {
			if(hitInfo.collider != null)
			{
				if(hitInfo.collider.tag == "Block" || hitInfo.collider.tag == "Enemy")
				{
					hit = true;
				}
			}
		}
		
		return hit;
	}
	
	private string moveDir = "Up";
	private string decideMoveDir()
	{
		hitUp = checkSurrounding("Up");
		hitDown = checkSurrounding("Down");
		hitLeft = checkSurrounding("Left");
		hitRight = checkSurrounding("Right");
		
		string dir = string.Empty;
		
		List<string> dirList = new List<string>();
		
		// Each check leaves out reversing the current direction; if only the way back is free, the
		// list is empty and the bug stays.
		if(!hitUp && moveDir != "Down")
		{
			dirList.Add("Up");
		}
		if(!hitDown && moveDir != "Up")
		{
			dirList.Add("Down");
		}
		if(!hitLeft && moveDir != "Right")
		{
			dirList.Add("Left");
		}
		if(!hitRight && moveDir != "Left")
		{
			dirList.Add("Right");
		}
		
		// If no directions available then stay
		if(dirList.Count == 0)
		{
			dirList.Add("Stay");
		}
		
		// Choose direction
		dir = dirList[Random.Range(0, dirList.Count)];
		
		// If the choice is stay then stay
		if(dir == "Stay")
		{
			staying = true;
			arrived = true;
		}
		else
		{
			staying = false;
			
			// If the choice is to continue its current direction then proceed
			if(moveDir == "Down" && !hitDown
			|| moveDir == "Up" && !hitUp
			|| moveDir == "Left" && !hitLeft
			|| moveDir == "Right" && !hitRight)
			{
				// When the current direction is free it is kept 75% of the time on top of the
				// random pick. With three options, the chance of keeping it is 0.75 + 0.25 × 1/3 =
				// 5/6.
				if(Random.Range(0.0f, 1.0f) < 0.75f)
				{
					// Continue this direction
					dir = moveDir;
				}
			}
		}
		
		return dir;
	}
	
	/// <summary>
	/// Looks 0.75 of a tile ahead and returns the position of the first Grid collider in the hit
	/// array, which is that tile's centre; if no Grid is hit, it returns Vector3.zero.
	/// </summary>
	private Vector3 getTargetPos(string dir)
	{
		Vector3 targetPos = new Vector3();
		
		Vector3 diffPos = Vector3.zero;
		
		float offset = tileSize * 0.75f;

		if(dir == "Up") { diffPos = new Vector3 (0, 0, offset); }
		if(dir == "Down") { diffPos = new Vector3 (0, 0, -offset); }
		if(dir == "Left") { diffPos = new Vector3 (-offset, 0, 0); }
		if(dir == "Right") { diffPos = new Vector3 (offset, 0, 0); }
		
		Vector3 chkPos = new Vector3(transform.position.x, 10, transform.position.z) + diffPos;
		
		
		RaycastHit[] hits;
        hits = Physics.RaycastAll(chkPos, Vector3.down);

        foreach (RaycastHit hitInfo in hits)
        {
			if(hitInfo.collider != null)
			{
				if(hitInfo.collider.tag == "Grid")
				{
					// Found grid
					targetPos = hitInfo.transform.position;
					break;
				}
			}
		}
		
		return targetPos;
	}
    
    /// <summary>
    /// Starts true so the first Update after okStart picks a direction.
    /// </summary>
    private bool arrived = true;
    
    private Vector3 targetPos = Vector3.zero;
    
	
	/// <summary>
	/// Casts four horizontal rays from height 2 and acts on hits within one tileSize. Only the
	/// master client pushes blocks and kills enemies, passing the ray's paired direction string and
	/// this bug's activator; each player is killed only on the client that owns it. The effects
	/// play on every client.
	/// </summary>
	private void explode()
	{	
		Vector3 direction = Vector3.zero;
		float dist = tileSize;
		string dir = string.Empty;
		
		for(int i = 0;i < 4;i++)
		{
			if(i == 0) { dir = "Down"; direction = Vector3.forward; }
			if(i == 1) { dir = "Up"; direction = Vector3.back; }
			if(i == 2) { dir = "Right"; direction = Vector3.left; }
			if(i == 3) { dir = "Left"; direction = Vector3.right; }

			Vector3 chkPos = new Vector3(transform.position.x, 2, transform.position.z);
			
			RaycastHit[] hits;
			hits = Physics.RaycastAll(chkPos, direction);

			foreach (RaycastHit hitInfo in hits)
			{
				if(hitInfo.distance <= dist && hitInfo.collider != null)
				{
					if(PhotonNetwork.isMasterClient)
					{
						if(hitInfo.collider.tag == "Block")
						{
							if(hitInfo.collider.GetComponent<PhotonView>().viewID != killerBlock)
							{
								hitInfo.collider.GetComponent<BlockScript>().pushBlock(dir, "explosion", activator);
							}
						}
						
						if(hitInfo.collider.tag == "Enemy")
						{
							// The chained kill passes block ID 0, so the other bug's explosion
							// skips no block by ID.
							hitInfo.collider.GetComponent<EnemyScript>().kill(activator, 0);
						}
					}
					
					if(hitInfo.collider.tag == "Player")
					{
						if(hitInfo.collider.GetComponent<PhotonView>().isMine)
						{
							hitInfo.collider.GetComponent<PlayerScript>().kill();
						}
					}
				}
			}
		}
		
		FxManager.spawnFX(transform.position + new Vector3(0, 2, 0), Quaternion.Euler(-90, 0, 0), "Explosion", null);

		FxManager.spawnFX(transform.position + new Vector3(0, 4, 0), Quaternion.Euler(-90, 0, 0), "SplashRed", null);
	
		MeshEmitHandler.startMeshEmitter("ExplosionBlock", 80, transform.position+new Vector3(0, 1.5f, 0), 1, 2, 1.5f, false, 0);
		DecalHandler.spawnDecal(this.transform.position, "SplashRed");

		SoundHandler.playSound(gameObject, "Explosion", false, true, true);
		
		if(PhotonNetwork.isMasterClient)
		{		
			PhotonNetwork.Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Runs on every client through rpcKill. The score changes everywhere, but combo, exp, coins,
	/// combo text and Steam updates happen only on the activator's own client or in a local game. A
	/// combo of 5 gives 1 coin, shows "Combo x5" and unlocks ACH_Combo_5; a combo of 1 gives no
	/// coin.
	/// </summary>
	private void addPlayerKills()
	{
		scripts.GetComponent<GameHandler>().Invoke("updateBugsLeft", 0.2f);

		if(activator != 0)
		{
			GameScore.updatePlayerScore(activator, 1);
		
			if(GameScore.getActivatorFromID(PhotonNetwork.player.ID) == activator 
			|| !GameScore.isNetworkGame)
			{
				// Update combo
				int combo = 1;
				if(activator == 1) { combo = GameScore.p1Tank.GetComponent<PlayerScript>().updateCombo(); }
				if(activator == 2) { combo = GameScore.p2Tank.GetComponent<PlayerScript>().updateCombo(); }
				if(activator == 3) { combo = GameScore.p3Tank.GetComponent<PlayerScript>().updateCombo(); }
				if(activator == 4) { combo = GameScore.p4Tank.GetComponent<PlayerScript>().updateCombo(); }
				
				// Level up?
				GameScore.updateExp(activator, combo);
				
				// Coin reward for combo
				if(combo > 1)
				{
					GameScore.updatePlayerCoins(activator, 1);
				}
				
				// Spawn combo text?
				if(combo > 1)
				{
					GameObject guiCombo = Instantiate(Resources.Load<GameObject>("GUI/Gui_Combo"));
					guiCombo.transform.parent = Camera.main.transform.FindChild("guiCam");
					guiCombo.transform.localPosition = new Vector3(0, 2, 10);
					guiCombo.transform.localRotation = Quaternion.Euler(0, 0, 0);
					guiCombo.transform.localScale = new Vector3(2, 2, 2);

					TextHandler.addText(guiCombo.transform.FindChild("text").gameObject, "Combo x" + combo, TEXT_ALIGN.Center);
				
					// Achievement?
					if(combo >= 5)
					{
						SteamScript.unlockAchievement("ACH_Combo_5");
					}
					
					if(combo >= 10)
					{
						SteamScript.unlockAchievement("ACH_Combo_10");
					}
				}
			
				// Update steam stat
				SteamScript.updateStat("kills", 1);
			}
		}
	}
}
