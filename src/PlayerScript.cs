using UnityEngine;

/// <summary>
/// A player's tank: moves tile to tile on the grid, pushes the block it faces, picks up coins and
/// dies once. Only the owner moves it; the model and card are built on every client.
/// </summary>
public class PlayerScript : Photon.MonoBehaviour
{
	public TankClass theTank;
	public int playerNum;

	// Grid
	private float tileSize;

	// Movement
	private float moveSpeed = 30.0f;
	private bool slowdown = false;
	private bool arrived = true;
	private Vector3 targetPos = Vector3.zero;
	private string faceDir = "Up";
	private PlayerInputClass myInput;

	// Death
	private bool dead = false;

	// Combo
	private int combo = 0;
	private float lastKillTime = -100f;
	private float comboTime = 2.0f;

	void Start()
	{
		tileSize = ScreenSize.tileSize;

		// Each player uses its own keys in a local game; on a network machine the one player uses
		// player 1's.
		if(GameScore.isNetworkGame)
		{
			myInput = PlayerInput.getPlayerInput(1);
		}
		else
		{
			myInput = PlayerInput.getPlayerInput(playerNum);
		}

		if(GameScore.isNetworkGame)
		{
			// Buffered, so every client, late ones too, builds this tank's model and card.
			if(photonView.isMine)
			{
				photonView.RPC("setupTank", PhotonTargets.AllBuffered, theTank.hull, theTank.eyes, theTank.grill, theTank.acc, theTank.exhaust, theTank.colHull, playerNum);
			}
		}
		else
		{
			setupTank(theTank.hull, theTank.eyes, theTank.grill, theTank.acc, theTank.exhaust, theTank.colHull, playerNum);
		}
	}

	[PunRPC]
	public void setupTank(string hull, string eyes, string grill, string acc, string exhaust, int colHull, int player)
	{
		theTank = new TankClass() { hull = hull, eyes = eyes, grill = grill, acc = acc, exhaust = exhaust, colHull = colHull };
		playerNum = player;

		GameObject model = TankSetup.setupTank(theTank, false);
		model.transform.parent = transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
		model.name = "model";

		string playerName = getPlayerName(player);
		GameObject.Find("Scripts").GetComponent<GuiHandler>().setupPlayerGui(player, theTank, photonView.isMine, playerName);
	}

	string getPlayerName(int player)
	{
		if(!GameScore.isNetworkGame && player == 1)
		{
			return SaveLoad.LoadPlayerStats().name;
		}
		if(player == 1) { return GameScore.p1Name; }
		if(player == 2) { return GameScore.p2Name; }
		if(player == 3) { return GameScore.p3Name; }
		return GameScore.p4Name;
	}

	void Update()
	{
		if(!photonView.isMine || dead)
		{
			return;
		}

		if(arrived)
		{
			string dir = readDirection();

			if(dir != string.Empty)
			{
				// The tank turns to the pressed direction even when the tile ahead is taken.
				faceDir = dir;
				transform.rotation = Quaternion.LookRotation(dirVector(dir), Vector3.up);

				if(!checkSurrounding(dir))
				{
					targetPos = getTargetPos(dir);
					arrived = false;
				}
			}
		}

		if(!arrived)
		{
			MoveTowardsTarget();

			if(Vector3.Distance(targetPos, transform.position) < 0.2f)
			{
				transform.position = new Vector3(targetPos.x, transform.position.y, targetPos.z);
				arrived = true;
			}
		}

		if(Input.GetKeyDown(myInput.confirmKey))
		{
			pushBlock();
		}
	}

	void FixedUpdate()
	{
		// Set again by OnTriggerStay while a Mud trigger is touched.
		slowdown = false;
	}

	string readDirection()
	{
		if(myInput.usingController)
		{
			if(Input.GetAxisRaw("Vertical") > 0) { return "Up"; }
			if(Input.GetAxisRaw("Vertical") < 0) { return "Down"; }
			if(Input.GetAxisRaw("Horizontal") < 0) { return "Left"; }
			if(Input.GetAxisRaw("Horizontal") > 0) { return "Right"; }
			return string.Empty;
		}
		if(Input.GetKey(myInput.upKey)) { return "Up"; }
		if(Input.GetKey(myInput.downKey)) { return "Down"; }
		if(Input.GetKey(myInput.leftKey)) { return "Left"; }
		if(Input.GetKey(myInput.rightKey)) { return "Right"; }
		return string.Empty;
	}

	Vector3 dirVector(string dir)
	{
		if(dir == "Up") { return Vector3.forward; }
		if(dir == "Down") { return Vector3.back; }
		if(dir == "Left") { return Vector3.left; }
		return Vector3.right;
	}

	void MoveTowardsTarget()
	{
		Vector3 dif = targetPos - transform.position;
		dif.y = 0;
		if(dif.magnitude > 0.1f)
		{
			float speed = moveSpeed;
			if(slowdown)
			{
				// Half speed in mud, as the bugs.
				speed = moveSpeed * 0.5f;
			}
			Vector3 step = dif.normalized * speed * Time.deltaTime;
			if(step.magnitude > dif.magnitude)
			{
				step = dif;
			}
			GetComponent<CharacterController>().Move(step);
		}
	}

	/// <summary>
	/// A Block in the next tile stops the tank; rays start at height 10 one tile away and point down.
	/// </summary>
	bool checkSurrounding(string dir)
	{
		Vector3 chkPos = new Vector3(transform.position.x, 10, transform.position.z) + dirVector(dir) * tileSize;

		foreach(RaycastHit hitInfo in Physics.RaycastAll(chkPos, Vector3.down))
		{
			if(hitInfo.collider != null && hitInfo.collider.tag == "Block")
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The Grid tile 0.75 of a tile ahead; where there is none the tank stays where it is.
	/// </summary>
	Vector3 getTargetPos(string dir)
	{
		Vector3 chkPos = new Vector3(transform.position.x, 10, transform.position.z) + dirVector(dir) * tileSize * 0.75f;

		foreach(RaycastHit hitInfo in Physics.RaycastAll(chkPos, Vector3.down))
		{
			if(hitInfo.collider != null && hitInfo.collider.tag == "Grid")
			{
				return hitInfo.transform.position;
			}
		}
		return transform.position;
	}

	/// <summary>
	/// Pushes the Block in the tile the tank faces, naming the block's side that faces the tank.
	/// </summary>
	void pushBlock()
	{
		Vector3 chkPos = new Vector3(transform.position.x, 10, transform.position.z) + dirVector(faceDir) * tileSize;

		foreach(RaycastHit hitInfo in Physics.RaycastAll(chkPos, Vector3.down))
		{
			if(hitInfo.collider != null && hitInfo.collider.tag == "Block" && hitInfo.collider.GetComponent<BlockScript>() != null)
			{
				string side = "Down";
				if(faceDir == "Down") { side = "Up"; }
				if(faceDir == "Left") { side = "Right"; }
				if(faceDir == "Right") { side = "Left"; }

				hitInfo.collider.GetComponent<BlockScript>().pushBlock(side, "player", playerNum);
				return;
			}
		}
	}

	void OnTriggerStay(Collider other)
	{
		if(other.tag == "Mud")
		{
			slowdown = true;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Coin" && photonView.isMine && !dead)
		{
			// The coin is removed by the master and flies to this player's card, where it is
			// credited.
			if(PhotonNetwork.isMasterClient)
			{
				PhotonNetwork.Destroy(other.gameObject);
			}
			GameObject coinFx = Instantiate(Resources.Load<GameObject>("FX/fxCoin"), other.transform.position, Quaternion.identity);
			coinFx.GetComponent<FxCoinScript>().ForcedStart(playerNum);
		}
	}

	/// <summary>
	/// Kills the tank once: every client shows the death, and the owner destroys the tank.
	/// </summary>
	public void kill()
	{
		if(!dead)
		{
			photonView.RPC("rpcKill", PhotonTargets.All);
		}

		dead = true;
	}

	[PunRPC]
	public void rpcKill()
	{
		dead = true;

		FxManager.spawnFX(transform.position + new Vector3(0, 2, 0), Quaternion.Euler(-90, 0, 0), "Explosion");
		MeshEmitHandler.startMeshEmitter("ExplosionBlock", 40, transform.position + new Vector3(0, 1.5f, 0), 1, 2, 1.5f, false, 0);
		DecalHandler.spawnDecal(transform.position, "Crater");
		SoundHandler.playSound(gameObject, "Explosion", false, true, true);

		GameScore.killPlayer(playerNum);

		if(photonView.isMine)
		{
			PhotonNetwork.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Kills within comboTime of the last one raise the combo by one; otherwise it starts again at 1.
	/// </summary>
	public int updateCombo()
	{
		if(Time.time - lastKillTime <= comboTime)
		{
			combo++;
		}
		else
		{
			combo = 1;
		}
		lastKillTime = Time.time;

		return combo;
	}

	/// <summary>
	/// Removes the tank at the end of a stage, with no death.
	/// </summary>
	[PunRPC]
	public void removeMe()
	{
		if(photonView.isMine)
		{
			PhotonNetwork.Destroy(gameObject);
		}
	}
}
