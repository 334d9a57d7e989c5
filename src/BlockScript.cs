/*
 * Drives one grid tile of a Photon-networked game: crates, bombs, snow, mud, laser and border
 * blocks that can be pushed, bounce, break, explode or hatch hidden contents. A push goes out as
 * an RPC to every peer. Each peer then slides the block in Update. Only the peer that owns the
 * push (the activator's peer, or the master for activator 0, or any peer offline) watches the edge
 * triggers in OnTriggerStay and broadcasts stopMovement, so all peers snap to the same tile.
 * Effects play on every peer, while only the master rolls special contents and destroys networked
 * objects. FixedUpdate resets the per-step flags alone and spawnMudNow before the trigger
 * callbacks of the same physics step set them again.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockScript : Photon.MonoBehaviour 
{
	public string type = "Block";
	public string blockModel = "";
	public bool movable = true;

	/// <summary>
	/// True from an accepted push until stopMovement ends the slide; OnTriggerStay only tests
	/// collisions while this is set.
	/// </summary>
	public bool moving;
	public string moveDir;
	float pushSpeed = 50f;
	float pushSpeedSlow = 30f;
	float tileSize = 8f;
	public string specialType = "None";
	string specialState = "Dormant";
	float wakingTime = 3f;
	float specialSpawnTimeMin = 5f;
	float specialSpawnTimeMax = 30f;
	/// <summary>
	/// Seconds left in the current special phase; it counts down on every peer, and rpcAddSpecial
	/// gives all peers the same start value.
	/// </summary>
	public float specialTimer;
	int hp = 2;
	bool alone;
	/// <summary>
	/// A crate re-pushes itself this many times after its first stop; rpcSlowdown sets bounceCount
	/// to this to suppress the bounce.
	/// </summary>
	int maxBounce = 1;
	int bounceCount;
	GameObject model;

	/// <summary>
	/// Player id behind the current push, carried through bounces and explosions; 0 means no player
	/// and makes the master the owner.
	/// </summary>
	public int activator;
	bool spawnMudNow;

	GameObject laserL;
	GameObject laserR;
	GameObject laserU;
	GameObject laserD;
	bool isLaserBlock;
	public bool laserOn;
	bool localMove;
	float localMoveTime;

	bool dead;
	bool exploded;

	void Start()
	{
		if(transform.FindChild("model") != null)
		{
			model = transform.FindChild("model").gameObject;
		}

		transform.parent = GameObject.Find("WorldContainer").transform;

		if(PhotonNetwork.isMasterClient && type == "Block")
		{
			checkIfSpecialCrate();
		}

		if(type == "Laser")
		{
			isLaserBlock = true;
		}

		// Mud gets no edge triggers, so nothing collides against its edges and it stays walkable.
		if(type != "Mud")
		{
			// Builds four trigger boxes half a tile out on each side, tagged "Trigger".
			// OnTriggerStay matches their names against the facing side of a neighbour, so the
			// names must stay Right, Left, Up and Down.
			for(int j = 0; j < 4; j++)
			{
				GameObject container = new GameObject();

				container.transform.parent = transform;
				container.AddComponent<BoxCollider>();
				container.GetComponent<BoxCollider>().isTrigger = true;

				if(j == 0)
				{
					container.transform.localPosition = new Vector3(tileSize * 0.5f,2f,0);
					container.name = "Right";
					container.GetComponent<BoxCollider>().size = new Vector3(2,2,4);
				}
				
				if(j == 1)
				{
					container.transform.localPosition = new Vector3(-tileSize*0.5f,2,0);
					container.name = "Left";
					container.GetComponent<BoxCollider>().size = new Vector3(2,2,4);
				}
				
				if(j == 2)
				{
					container.transform.localPosition = new Vector3(0,2,tileSize*0.5f);
					container.name = "Up";
					container.GetComponent<BoxCollider>().size = new Vector3(4,2,2);
				}
				
				if(j == 3)
				{
					container.transform.localPosition = new Vector3(0,2,-tileSize*0.5f);
					container.name = "Down";
					container.GetComponent<BoxCollider>().size = new Vector3(4,2,2);
				}
				
				container.tag = "Trigger";
			}
		}

		if(type != "Border")
		{
			Invoke("okStartNow",0.1f);
		}
	}

	void okStartNow()
	{
		// A kinematic, gravity-free Rigidbody lets the trigger callbacks fire while the block
		// moves only through transform.Translate.
		gameObject.AddComponent<Rigidbody>();
		gameObject.GetComponent<Rigidbody>().useGravity = false;
		gameObject.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		gameObject.GetComponent<Rigidbody>().isKinematic = true;
	}


	void checkIfSpecialCrate()
	{
		// Chance grows by one percent per level, capped at 25%: level 10 gives 0.10, level 30
		// gives 0.30 and is clipped to 0.25.
		float specialChance = 0.01f * GameScore.currentLevel;

		if(specialChance > 0.25f)
		{
			specialChance = 0.25f;
		}

		if(Random.Range(0f, 1f) < specialChance)
		{
			// The two 0.4 rolls are independent, so a special crate is an Enemy 40% of the time, a
			// Coin 24% (0.6 × 0.4) and Empty 36%. Empty still wiggles and opens but spawns
			// nothing.
			if(Random.Range(0f, 1f) < 0.4f)
			{
				specialType = "Enemy";
			}
			else if(Random.Range(0f, 1f) < 0.4f)
			{
				specialType = "Coin";
			} else
			{
				specialType = "Empty";
			}

			specialTimer = Random.Range(specialSpawnTimeMin,specialSpawnTimeMax);
			// The roll happens only on the master; this RPC gives every peer the same type and
			// timer.
			photonView.RPC("rpcAddSpecial",PhotonTargets.All,specialType,specialTimer);
		}
	}

	[PunRPC]
	public void rpcAddSpecial(string type, float timer)
	{
		specialType = type;
		specialTimer = timer;
	}

	public void pushBlock(string dir, string who, int activator)
	{
		photonView.RPC("rpcPushBlock",PhotonTargets.All,dir,who,activator);
	}

	[PunRPC]
	public void rpcPushBlock(string dir, string who, int activator)
	{
		this.activator = activator;

		if(movable && !dead)
		{

			// The incoming side is inverted: a push with "Up" makes the block travel "Down", and
			// so on.
			if(dir == "Up")
				moveDir = "Down";
			if(dir == "Down")
				moveDir = "Up";
			if(dir == "Left")
				moveDir = "Right";
			if(dir == "Right")
				moveDir = "Left";

			bool checkSur = checkSurrounding(moveDir);

			// The block slides if no trigger touched it this physics step, or if the next tile
			// holds no "Block". Otherwise an explosion arms a bomb, and a player push tries to
			// break the block.
			if(alone || !checkSur)
			{
				moving = true;

				// The first slide runs at 50 units per second; a bounce or a slowed block uses 30.
				if(bounceCount == 0)
				{
					pushSpeed = 50f;
				} else
				{
					pushSpeed = pushSpeedSlow;
				}

				if(type == "Bomb")
				{
					model.GetComponent<MeshRenderer>().material = Resources.Load<Material>("ColPalMaterial/mat_colorPaletteGlow");
					model.AddComponent<AnimGlow>();
					model.GetComponent<AnimGlow>().sinSpeed = 15f;
				}

				SoundHandler.playSound(gameObject,"Slide");

			} else if(who == "explosion")
			{
				if(type == "Bomb")
				{
					Invoke("explode",0.2f);
				}

			} else if(checkSur && who == "player")
			{
				// This is called directly rather than by RPC, but rpcPushBlock already runs on
				// every peer, so each peer's hp stays in step.
				breakBlock();
			}
		}
	}

	[PunRPC]
	void stopMovement(Vector3 pos)
	{
		transform.position = pos;

		if(type == "Block")
		{
			// Bounce example: a crate moving "Up" stops with bounceCount 0, so it becomes 1 and
			// pushBlock("Up") flips moveDir to "Down" at speed 30. At the next stop 1 is not below
			// 1, so moving ends and the counter resets.
			if(moving && bounceCount < maxBounce)
			{	
				bounceCount++;

				// && binds tighter than ||, so this means (activator 0 and master) or the local
				// player's activator matches or offline; exactly one peer re-pushes.
				if(activator == 0 && PhotonNetwork.isMasterClient || GameScore.getActivatorFromID(PhotonNetwork.player.ID) == activator || !GameScore.isNetworkGame)
				{

					pushBlock(moveDir,"block",activator);

				}

			} else
			{
				moving = false;
				bounceCount = 0;
			}
		} else if(type == "Bomb")
		{
			explode();

		} else if(type == "Snow")
		{
			// stopMovement runs on every peer; only the owner sends the kill, as in OnTriggerStay.
			if(activator == 0 && PhotonNetwork.isMasterClient || GameScore.getActivatorFromID(PhotonNetwork.player.ID) == activator || !GameScore.isNetworkGame)
			{
				kill();
			}
		} else
		{
			moving = false;
		}
	}

	void Update()
	{
		if(!dead)
		{

			if(moving && movable)
			{
				if(moveDir == "Up")
				{
					transform.Translate(Vector3.forward*pushSpeed*Time.deltaTime);
				}

				if(moveDir == "Down")
				{
					transform.Translate(-Vector3.forward*pushSpeed*Time.deltaTime);
				}

				if(moveDir == "Right")
				{
					transform.Translate(Vector3.right*pushSpeed*Time.deltaTime);
				}

				if(moveDir == "Left")
				{
					transform.Translate(-Vector3.right*pushSpeed*Time.deltaTime);
				}
			}

			// Nudges the block along moveDir and feeds NetSync its position for 0.05 seconds, then
			// stops.
			if(localMove)
			{
				if(moveDir == "Up")
				{
					transform.Translate(Vector3.forward*pushSpeed*Time.deltaTime);
				}
				
				if(moveDir == "Down")
				{
					transform.Translate(-Vector3.forward*pushSpeed*Time.deltaTime);
				}
				
				if(moveDir == "Right")
				{
					transform.Translate(Vector3.right*pushSpeed*Time.deltaTime);
				}
				
				if(moveDir == "Left")
				{
					transform.Translate(-Vector3.right*pushSpeed*Time.deltaTime);
				}

				GetComponent<NetSync>().correctPlayerPos = transform.position;
				localMoveTime += Time.deltaTime;
				if(localMoveTime > 0.05f)
				{
					localMove = false;
					localMoveTime = 0f;
				}
			}

			// Dormant goes to Waking when the timer passes zero and gets 3 more seconds; Waking
			// then hatches. For example, a timer of 12.4 wiggles at 12.4 s and opens at about 15.4
			// s.
			if(specialType != "None" && specialState != "Woken")
			{
				specialTimer -= Time.deltaTime;

				if(specialTimer < 0f)
				{
					if(specialState == "Dormant")
					{
						startWaking();
						specialTimer = wakingTime;

					} else if(specialState == "Waking")
					{
						startSpecial();
						specialState = "Woken";
					}
				}
			}

			if(spawnMudNow)
			{
				FxManager.spawnFX(transform.position + new Vector3(0,2,0),Quaternion.Euler(-90,0,0),"Splat");
			}

			if(isLaserBlock && laserOn)
			{
				checkLaserCollision("Up");
				checkLaserCollision("Down");
				checkLaserCollision("Left");
				checkLaserCollision("Right");
			}
		}
	}

	void FixedUpdate()
	{
		alone = true;
		spawnMudNow = false;
	}

	void explode()
	{
		// Explosion can be reached from stopMovement, rpcKill and delayed Invoke calls; this flag
		// makes it run once per peer.
		if(!exploded)
		{
			exploded = true;

		Vector3 direction = Vector3.zero;
		float range = tileSize;
		string explodeDir = "";

		// Each explodeDir is the opposite of the ray direction because rpcPushBlock inverts it
		// again. The ray along Vector3.left carries "Right", so the hit block gets moveDir "Left"
		// and slides away from the bomb.
		for(int j = 0; j < 4; j++)
		{

			if(j == 0)
			{
				explodeDir = "Down";
				direction = Vector3.forward;
			}

			if(j == 1)
			{
				explodeDir = "Up";
				direction = Vector3.back;
			}

			if(j == 2)
			{
				explodeDir = "Right";
				direction = Vector3.left;
			}
			
			if(j == 3)
			{
				explodeDir = "Left";
				direction = Vector3.right;
			}

		
		Vector3 checkpos = new Vector3(transform.position.x,2,transform.position.z);
		RaycastHit[] hits = Physics.RaycastAll(checkpos, direction);
			
			foreach (RaycastHit hit in hits)
			{
				// Only hits within one tile (8 units) from the bomb's centre count.
				if(hit.distance <= range && hit.collider != null)
				{
					// The master alone pushes blocks and kills enemies, so each is affected once;
					// each peer kills only the player it owns.
					if(PhotonNetwork.isMasterClient)
					{
						if(hit.collider.tag == "Block")
						{
							hit.collider.GetComponent<BlockScript>().pushBlock(explodeDir,"explosion",activator);
						}
						
						if(hit.collider.tag == "Enemy")
						{
							hit.collider.GetComponent<EnemyScript>().kill(activator,0);
						}
					}
					
					if(hit.collider.tag == "Player" && hit.collider.GetComponent<PhotonView>().isMine)
					{
						hit.collider.GetComponent<PlayerScript>().kill();
					}
				}
			}
		}

			FxManager.spawnFX(transform.position + new Vector3(0,2,0),Quaternion.Euler(-90,0,0),"Explosion");
			MeshEmitHandler.startMeshEmitter("ExplosionBlock",80, transform.position + new Vector3(0,1.5f,0), 1f,2f,1.5f,false,0);
			DecalHandler.spawnDecal(transform.position,"Crater");
			SoundHandler.playSound(gameObject,"Explosion");
			
			// Every peer plays the effects, but only the master removes the buffered RPCs and
			// destroys the networked object.
			if(PhotonNetwork.isMasterClient)
			{
				PhotonNetwork.RemoveRPCs(this.GetComponent<PhotonView>());
				PhotonNetwork.Destroy(gameObject);	
			}
		}
	}

	void OnTriggerStay(Collider other)
	{
		if(!dead)
		{

			if(other.tag == "Trigger")
			{
				// Any edge-trigger contact in this step marks the block as not alone until the
				// next FixedUpdate.
				alone = false;
				
				if(moving)
				{
					if((activator == 0 && PhotonNetwork.isMasterClient) || GameScore.getActivatorFromID(PhotonNetwork.player.ID) == activator || !GameScore.isNetworkGame)
				{
					if(moveDir == "Up")
					{
						// Moving "Up" (+z), the facing edge of the block ahead is its "Down"
						// trigger. If that block is still, this one stops exactly one tile before
						// it. If both move, this block dies instead.
						if(other.name == "Down")
						{
							if(!other.GetComponentInParent<BlockScript>().moving)
							{
							Vector3 stopPos = other.transform.parent.transform.position - new Vector3(0,0,tileSize);
							photonView.RPC("stopMovement",PhotonTargets.All,stopPos);
							} else
							{
								kill();
							}

						}
					} else if(moveDir == "Down")
					{
						if(other.name == "Up")
						{
							if(!other.GetComponentInParent<BlockScript>().moving)
							{
							Vector3 stopPos = other.transform.parent.transform.position + new Vector3(0,0,tileSize);
							photonView.RPC("stopMovement",PhotonTargets.All,stopPos);
						} else
						{
							kill();
						}
						}
					} else if(moveDir == "Right")
					{
						if(other.name == "Left")
						{
							if(!other.GetComponentInParent<BlockScript>().moving)
							{
							Vector3 stopPos = other.transform.parent.transform.position - new Vector3(tileSize,0,0);
							photonView.RPC("stopMovement",PhotonTargets.All,stopPos);
						}
						else
						{
							kill();
						}

}					} else if(moveDir == "Left")
					{
						if(other.name == "Right")
						{
							if(!other.GetComponentInParent<BlockScript>().moving)
							{
							Vector3 stopPos = other.transform.parent.transform.position + new Vector3(tileSize,0,0);
							photonView.RPC("stopMovement",PhotonTargets.All,stopPos);
						} else
						{
							kill();
						}
						}
					}
					}
				}
			}

			if(type == "Mud")
			{
				if(other.tag == "Player" || other.tag == "Enemy")
				{
					// Stays true while a player or enemy stands in the mud; Update then spawns a
					// splat each frame until FixedUpdate clears it.
					spawnMudNow = true;
				}
			}

		}
	}

	bool checkSurrounding(string dir)
	{
		bool blocked = false;
		
		Vector3 offset = Vector3.zero;
		
		float range = tileSize;
		
		if(dir == "Up")
		{
			offset = new Vector3(0,0,range);
		}
		
		if(dir == "Down")
		{
			offset = new Vector3(0,0,-range);
		}
		
		if(dir == "Left")
		{
			offset = new Vector3(-range,0,0);
		}
		
		if(dir == "Right")
		{
			offset = new Vector3(range,0,0);
		}
		
		// The ray starts at height 10 over the centre of the neighbouring tile and points down, so
		// any collider tagged "Block" in that tile counts as blocked.
		Vector3 checkpos = new Vector3(transform.position.x,10,transform.position.z) + offset;
		RaycastHit[] hits = Physics.RaycastAll(checkpos, Vector3.down);
		
		
		foreach (RaycastHit hit in hits)
		{
			if(hit.collider != null)
			{
				if(hit.collider.tag == "Block")
				{
					blocked = true;
				}
			}
		}

		return blocked;
	}

	public void kill()
	{
		// The dead flag stops this peer from sending rpcKill twice. It is set even when the RPC is
		// skipped, so Update and OnTriggerStay stop at once.
		if(!dead)
		{
			photonView.RPC("rpcKill",PhotonTargets.All);
		}

		dead = true;
	}

	[PunRPC]
	public void rpcKill()
	{
		// A killed bomb explodes instead of breaking, and explode handles its own destruction.
		if(type == "Bomb")
		{
			explode();
		} else
		{
			SoundHandler.playSound(gameObject,blockModel+"BreakHard");
			MeshEmitHandler.startMeshEmitter("Death"+blockModel,40, transform.position + new Vector3(0,1.5f,0), 1f,2f,1.5f,false,0);

			if(PhotonNetwork.isMasterClient)
			{
				PhotonNetwork.RemoveRPCs(this.GetComponent<PhotonView>());
				PhotonNetwork.Destroy(gameObject);	
			}
		}
	}

	void startWaking()
	{
		model.gameObject.AddComponent<AnimNoise>();
		model.GetComponent<AnimNoise>().type = "Wiggle";
		specialState = "Waking";
	}

	void startSpecial()
	{
		// Hatching is master-only: it broadcasts the opening effect, spawns the enemy or coin as a
		// networked object on this tile, and then destroys the crate.
		if(PhotonNetwork.isMasterClient)
		{

			photonView.RPC("spawnSpecialFx",PhotonTargets.All);

			if(specialType == "Enemy")
			{
				GameObject newEnemyController = PhotonNetwork.Instantiate("Controller/EnemyController", Vector3.zero, Quaternion.identity, 0);
				newEnemyController.transform.parent = transform.parent.transform;
				newEnemyController.transform.localPosition = transform.localPosition;
				newEnemyController.name = "Enemy";

				List<string> bugList = new List<string>();
				bugList.Add("Green");
				bugList.Add("Bomb");
				bugList.Add("Fly");
				bugList.Add("Maggot");
				// AllBuffered lets players who join later also receive the randomly chosen bug
				// type.
				newEnemyController.GetPhotonView().RPC("setBugType",PhotonTargets.AllBuffered,bugList[Random.Range(0,bugList.Count)]);
			}

			if(specialType == "Coin")
			{
				GameObject newCoin = PhotonNetwork.Instantiate("Prefabs/Other/CoinPrefab", Vector3.zero, Quaternion.identity, 0);
				newCoin.transform.parent = transform.parent.transform;
				newCoin.transform.localPosition = transform.localPosition;
				newCoin.name = "Coin";
			}

			if(PhotonNetwork.isMasterClient)
			{
				PhotonNetwork.RemoveRPCs(this.GetComponent<PhotonView>());
				PhotonNetwork.Destroy(gameObject);	
			}
			
		}
	}

	[PunRPC]
	public void spawnSpecialFx()
	{
		SoundHandler.playSound(gameObject,blockModel+"BreakSoft");
		MeshEmitHandler.startMeshEmitter("Open"+blockModel,30, transform.position + new Vector3(0,1.5f,0), 1.5f,2.5f,4f,false,0);
	}

	[PunRPC]
	void breakBlock()
	{
		// A bomb that can't move glows and detonates after 2 seconds instead of losing hp.
		if(type == "Bomb")
		{
			model.GetComponent<MeshRenderer>().material = Resources.Load<Material>("ColPalMaterial/mat_colorPaletteGlow");
			model.AddComponent<AnimGlow>();
			model.GetComponent<AnimGlow>().sinSpeed = 15f;
			Invoke("explode",2f);

		} else
		{
			// A crate that is waking ignores hits. Block and Snow start at hp 2, so the first hit
			// tints it grey and wiggles it, and the second brings hp to 0 and the master kills it.
			if(specialState != "Waking")
			{
				if(type == "Block" || type == "Snow")
				{
					hp--;

					if(hp > 0)
					{
						model.GetComponent<MeshRenderer>().material.color = new Color32(170,170,170,255);

						if(model.GetComponent<AnimNoise>() == null)
						{
							model.AddComponent<AnimNoise>();
						}

						model.GetComponent<AnimNoise>().type = "WiggleStop";
					} else
					{
						if(PhotonNetwork.isMasterClient)
						{
							kill();
						}
					}
				}
			}
		}
	}

	void turnOnLaser()
	{
		// Creates four beam objects as children, one per side, raised half a tile and rotated
		// about y so each points outward. The fields laserR, laserL, laserU and laserD keep them
		// for scaling and removal.
		for(int j = 0; j < 4; j++)
		{
			float offset = tileSize * 0.5f;
			GameObject newLaser = Object.Instantiate(Resources.Load<GameObject>("Other/Laser"));
			newLaser.transform.parent = transform;
			newLaser.transform.localPosition = new Vector3(0,0,0);

			if(j == 0)
			{
				newLaser.transform.localRotation = Quaternion.Euler(0,0,0);
				newLaser.transform.localPosition = new Vector3(offset,offset,0);
				laserR = newLaser;
				laserR.name = "LaserR";
			}
			
			if(j == 1)
			{
				newLaser.transform.localRotation = Quaternion.Euler(0,180,0);
				newLaser.transform.localPosition = new Vector3(-offset,offset,0);
				laserL = newLaser;
				laserL.name = "LaserL";
			}
			
			if(j == 2)
			{
				newLaser.transform.localRotation = Quaternion.Euler(0,270,0);
				newLaser.transform.localPosition = new Vector3(0,offset,offset);
				laserU = newLaser;
				laserU.name = "LaserU";
			}
			
			if(j == 3)
			{
				newLaser.transform.localRotation = Quaternion.Euler(0,90,0);
				newLaser.transform.localPosition = new Vector3(0,offset,-offset);
				laserD = newLaser;
				laserD.name = "LaserD";
			}
		}
	}

	void checkLaserCollision(string dir)
	{
		Vector3 direction = Vector3.zero;
		
		if(dir == "Up")
		{
			direction = Vector3.forward;
		}
		
		if(dir == "Down")
		{
			direction = Vector3.back;
		}
		
		if(dir == "Left")
		{
			direction = Vector3.left;
		}
		
		if(dir == "Right")
		{
			direction = Vector3.right;
		}

		Vector3 checkpos = new Vector3(transform.position.x,4,transform.position.z);
		RaycastHit[] hits = Physics.RaycastAll(checkpos, direction);

		// With no other block in line, the beam stays 1000 long.
		float laserLength = 1000f;

		foreach (RaycastHit hit in hits)
		{
			if(hit.collider != null)
			{
				if(hit.collider.tag == "Block" && hit.transform.gameObject != this.gameObject)
				{
					float dis = 0;

					if(dir == "Up")
					{
						dis = Mathf.Abs(hit.transform.position.z - transform.position.z);
					}

					if(dir == "Down")
					{
						dis = Mathf.Abs(transform.position.z - hit.transform.position.z);
					}

					if(dir == "Left")
					{
						dis = Mathf.Abs(transform.position.x - hit.transform.position.x);
					}

					if(dir == "Right")
					{
						dis = Mathf.Abs(hit.transform.position.x - transform.position.x);
					}

					// Beam length is the centre-to-centre gap minus one tile, clamped at 0. A
					// block 24 units away gives 16, and an adjacent block gives 0.
					dis -= tileSize;

					if(dis < 0)
					{
						dis = 0;
					}

					if(dis < laserLength)
					{
						laserLength = dis;
                    }
				}
			}
		}

		if(dir == "Up")
		{
			// The beam is scaled along its local x, which the rotation set in turnOnLaser points
			// outward.
			laserU.transform.localScale = new Vector3(laserLength,1,1);
			}
		
		if(dir == "Down")
		{
			laserD.transform.localScale = new Vector3(laserLength,1,1);
			}
		
		if(dir == "Left")
		{
			laserL.transform.localScale = new Vector3(laserLength,1,1);
			}
		
		if(dir == "Right")
		{
			laserR.transform.localScale = new Vector3(laserLength,1,1);
		}
	}

	public void prewarmLasers()
	{
		if(type == "Laser")
		{
		// A fast glow (sinSpeed 10) marks a laser that is about to fire.
		model.GetComponent<MeshRenderer>().material = Resources.Load<Material>("ColPalMaterial/mat_colorPaletteGlow");
		model.AddComponent<AnimGlow>();
		model.GetComponent<AnimGlow>().sinSpeed = 10f;
		}
	}

	public void toggleLasers(bool on)
	{
		if(on)
		{
			// Update scans beams only while laserOn is true, and that is set after the beams
			// exist. The glow change relies on the AnimGlow that prewarmLasers adds.
			turnOnLaser();
			laserOn = true;
			model.GetComponent<AnimGlow>().sinSpeed = 1f;
		}

		if(!on)
		{
			laserOn = false;
			Destroy(laserD);
			Destroy(laserU);
			Destroy(laserR);
			Destroy(laserL);
			model.GetComponent<MeshRenderer>().material = Resources.Load<Material>("ColPalMaterial/mat_colorPalette");
			Destroy(model.GetComponent<AnimGlow>());
		}
	}

	public void slowdown()
	{
		photonView.RPC("rpcSlowdown",PhotonTargets.All);
	}

	[PunRPC]
	public void rpcSlowdown()
	{
		// Setting the counter to its maximum makes the next stopMovement end the slide with no
		// bounce.
		bounceCount = maxBounce;
		pushSpeed = pushSpeedSlow;
	}
}
