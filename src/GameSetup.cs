/*
 * Picks a random theme and mode, then the master client, or an offline game, builds a networked
 * level grid once the expected players are in the room, and every client then sets up the floor
 * and music. The grid goes through three string lists in turn: the layout becomes tileList,
 * tileList is rewritten with enemies, coins and specials, and it is then drained into blockList.
 * blockList is indexed x*gridHeight+z, and the loops that fill and read it must walk x outer and z
 * inner. worldContainer, made in OnLevelWasLoaded, parents every spawned object, so that method
 * has to run before the build.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSetup : Photon.MonoBehaviour {
  private GameObject worldContainer;
  private GameObject floor;

  /// <summary>
  /// Counts the Block cells in the layout, which caps how many enemies, coins and specials can be
  /// placed.
  /// </summary>
  private int tileCounter = 0;

  private List<string> blockList = new List<string>();
  private List<string> tileList  = new List<string>();

  /// <summary>
  /// Raised once by each client's UpdatePlayerCount RPC; the master builds the level when it
  /// reaches GameScore.numPlayers.
  /// </summary>
  public int playersInRoom = 0;

  //level data
  public static int gridWidth  = 21;
  public static int gridHeight = 16;
  public float tileSize        = 8f;  

  private string levelTheme = "Warehouse";
  private string levelMode  = "Standard";


  public bool loadedLevel = false;

  /// <summary>
  /// loadedLevel is set before the build so it runs only once, and forceStart then goes to every
  /// client, sender included.
  /// </summary>
  void Update() {
    if(!loadedLevel) {
      if((PhotonNetwork.isMasterClient && playersInRoom == GameScore.numPlayers) || GameScore.isNetworkGame == false ) {
        loadedLevel = true;

        getLevelType();

        loadLevel();
        generateTileList();
        createEmptyGrid();
        markPlayerSpawn();
        buildLevel();

        photonView.RPC("forceStart",PhotonTargets.All,levelTheme);
      }
    }
  }

  [PunRPC] public void forceStart(string levelTheme) {
    this.levelTheme = levelTheme;
    loadedLevel     = true;
    buildFloor();
    MusicHandler.playMusic(levelTheme,true);
    GetComponent<GameHandler>().ForcedStart(levelTheme);
  }

  /// <summary>
  /// Each client tells all clients it has loaded, so each copy counts arrivals. With gridWidth 21
  /// and tileSize 8, the camera x is 21*8*0.5-4 = 80, the centre of the grid.
  /// </summary>
  public void OnLevelWasLoaded() {
    photonView.RPC("UpdatePlayerCount",PhotonTargets.All);
    Camera.main.transform.position = new Vector3(gridWidth*tileSize*0.5f-tileSize*0.5f, 35, 50);
    GameScore.resetScore();

    worldContainer      = new GameObject();
    worldContainer.name = "WorldContainer";
  }

  [PunRPC] public void UpdatePlayerCount() {
    playersInRoom ++;
  }

  private void getLevelType() {
    List<string> themes = new List<string>(new string[] {"Warehouse", "Snow", "Jungle", "Factory", "Chessboard", "Desert"});
    List<string> modes  = new List<string>(new string[] {"Standard", "Bombrun"});

    levelTheme = themes[Random.Range(0,themes.Count)];
    levelMode  = modes[Random.Range(0,modes.Count)];
  }

  //reads level layout
  private void loadLevel() {
    // Only the values 0 and 1 are kept; any other value adds no entry to tileList.
    List<int> levelLayout = GetComponent<LoadLevel>().loadLevel(0,true);
    for(int i = 0; i < levelLayout.Count; i ++) {
      if(levelLayout[i] == 0) {
        tileList.Add("Empty");
      } else if(levelLayout[i] == 1) {
        tileList.Add("Block");
        tileCounter++;
      }
    }
  }

  private void generateTileList() {
    List<string> extraTiles = new List<string>();

    // With 2 players on level 1 this gives 4+2+1 = 7 enemies. Coins fall in 0..3, since the int
    // Random.Range excludes its maximum.
    int numEnemies  = 4+GameScore.numPlayers+GameScore.currentLevel;
    int numCoins    = Random.Range(0,4);
    int numSpecials = Random.Range(0,10);

    //modify
    if(levelMode == "Standard") {
      if(levelTheme == "Warehouse") numSpecials = Random.Range(0,10);
      if(levelTheme == "Snow")      numSpecials = Random.Range(0,10);
      if(levelTheme == "Jungle")    numSpecials = Random.Range(0,10);
      if(levelTheme == "Factory")   numSpecials = Random.Range(0,4);
      if(levelTheme == "Desert")    numSpecials = Random.Range(20,40);
      // Random.Range(0,0) returns 0, so Chessboard gets no specials.
      if(levelTheme == "Chessboard")numSpecials = Random.Range(0,0);
    }

    if(levelMode == "Bombrun") {
      if(levelTheme == "Warehouse") numSpecials = Random.Range(20,40);
      if(levelTheme == "Snow")      numSpecials = Random.Range(20,40);
      if(levelTheme == "Jungle")    numSpecials = Random.Range(10,20);
      if(levelTheme == "Factory")   numSpecials = Random.Range(4,10);
      if(levelTheme == "Desert")    numSpecials = Random.Range(40,60);
      if(levelTheme == "Chessboard")numSpecials = Random.Range(0,0);      
    }

    //make array
    for(int i = 0; i < numSpecials; i ++) extraTiles.Add("Special"); 
    for(int i = 0; i < numCoins   ; i ++) extraTiles.Add("Coin");       
    for(int i = 0; i < numEnemies ; i ++) extraTiles.Add("Enemy");

    // The Block filler brings the pool up to tileCounter. With 100 block cells, 5 specials, 2
    // coins and 7 enemies, 86 Blocks are added, for 100 in all. If the extras exceed tileCounter,
    // this is clamped to 0 and the extras left over once the Block cells run out are dropped.
    int numBlocks = tileCounter - (numEnemies+numSpecials+numCoins);
    if(numBlocks < 0) numBlocks = 0;

    for(int i = 0; i < numBlocks; i ++) extraTiles.Add("Block");

    //modify tile list
    for(int i = 0; i < tileList.Count; i ++) {
      // Only Block cells are replaced, each by a random pick taken out of the pool, so Empty cells
      // stay open.
      if(tileList[i] == "Block" && extraTiles.Count > 0) {
        int randNum = Random.Range(0,extraTiles.Count);
        tileList[i] = extraTiles[randNum];
        extraTiles.RemoveAt(randNum);         
      }
    }
  }

  //creates an empty grid that will be used to track the positions of the blocks
  private void createEmptyGrid() {
    for(int x = 0; x < gridWidth; x ++) {
      for(int z = 0; z < gridHeight; z ++) {
        // The outer ring becomes Border. The 19x14 = 266 inner cells take tileList entries in
        // order, and any left over once the list is empty become Empty.
        if(x == 0 || x == gridWidth-1 || z == 0 || z == gridHeight-1) {
          blockList.Add("Border");
        } else {
          if(tileList.Count > 0) {
            blockList.Add(tileList[0]);
            tileList.RemoveAt(0);
          } else {
            blockList.Add("Empty");
          }
        }
      }
    }
  }

  //make sure the player spawns dont have a wall in them
  private void markPlayerSpawn() {
    int i = 0;
    for(int x = 0; x < gridWidth; x ++) {
      for(int z = 0; z < gridHeight; z ++) {
        // Clears the four inner corners, (1,1), (1,14), (19,1) and (19,14) with the default sizes,
        // whatever was placed there.
        if(x == 1            && z == 1              ) blockList[i] = "Empty";
        if(x == 1            && z == gridHeight-2   ) blockList[i] = "Empty";
        if(x == gridWidth -2 && z == 1              ) blockList[i] = "Empty";
        if(x == gridWidth -2 && z == gridHeight -2  ) blockList[i] = "Empty";
        i++;
      }
    }
  }

  //creates all the blocks in the world
  private void buildLevel() {
    int i = 0;
    string type = string.Empty;

    for(int x = 0; x < gridWidth; x ++) {
      for(int z = 0; z < gridHeight; z ++) {
        type = blockList[i];

        // Prefab names come from the theme, such as "Prefabs/Blocks/CratePrefab" for a Warehouse
        // Block.
        if(type == "Block" || type == "Special" || type == "Border") {
          string themedName = getThemeBlocks(type);

          GameObject block = PhotonNetwork.Instantiate("Prefabs/Blocks/"+themedName+"Prefab",Vector3.zero, Quaternion.identity,0);     
          block.transform.parent = worldContainer.transform;
          block.transform.localPosition = new Vector3(x*tileSize,0,z*tileSize); 
          block.name = type;
        }

        if(type == "Enemy") {
          GameObject enemy = PhotonNetwork.Instantiate("Controller/EnemyController",Vector3.zero, Quaternion.identity,0);     
          enemy.transform.parent = worldContainer.transform;
          enemy.transform.localPosition = new Vector3(x*tileSize,0,z*tileSize);         
          enemy.name = "Enemy";

          List<string> bugTypes = new List<string> {"Green","Bomb","Fly","Maggot"};
          // AllBuffered means clients who join later also get the bug type.
          enemy.GetPhotonView().RPC("setBugType",PhotonTargets.AllBuffered,bugTypes[Random.Range(0,bugTypes.Count)]);
        }

        if(type == "Coin") {
          GameObject coin = PhotonNetwork.Instantiate("Prefabs/Other/CoinPrefab",Vector3.zero, Quaternion.identity,0);     
          coin.transform.parent = worldContainer.transform;
          coin.transform.localPosition = new Vector3(x*tileSize,0,z*tileSize); 
          coin.name = "Coin";
        }

        // Every cell but a Border, Empty cells included, gets a trigger box one tile wide. Its
        // centre is raised half a tile so the box sits on y = 0.
        if(type != "Border") {
          GameObject gridTemp       = new GameObject();
          gridTemp.transform.parent = worldContainer.transform;
          gridTemp.transform.localPosition = new Vector3(x*tileSize,0,z*tileSize);  
          gridTemp.AddComponent<BoxCollider>();

          gridTemp.GetComponent<BoxCollider>().size = new Vector3(tileSize,tileSize,tileSize);
          gridTemp.GetComponent<BoxCollider>().center = new Vector3(0,tileSize*0.5f,0);

          gridTemp.GetComponent<BoxCollider>().isTrigger = true;
          gridTemp.layer = 13;
          gridTemp.tag = "Grid";
          gridTemp.name = "Grid";
        }
        i++;
      }
    }
  }

  private void buildFloor() {
    // Instantiated locally on each client, not through PhotonNetwork, because forceStart runs on
    // all of them.
    floor                   = Instantiate(Resources.Load("Prefabs/Other/Floor")) as GameObject;
    floor.transform.parent  = worldContainer.transform; 
    floor.transform.localScale    = new Vector3(gridWidth*tileSize,gridHeight*tileSize,1);
    // Centres the floor under the grid: x = 84-4 = 80, z = 64-4 = 60 with the default sizes.
    floor.transform.localPosition = new Vector3(gridWidth*tileSize*0.5f-tileSize*0.5f,0,gridHeight*tileSize*0.5f-tileSize*0.5f);
    floor.name              = "floor";
    floor.GetComponent<MeshRenderer>().material = Resources.Load("Materials/matFloor_"+levelTheme) as Material;

    Camera.main.transform.FindChild("bkgPattern").GetComponent<MeshRenderer>().material = Resources.Load("Materials/matBkg_"+levelTheme) as Material;
    Camera.main.transform.FindChild("bkgPattern").gameObject.AddComponent<UvScroll>();
  }

  /// <summary>
  /// floor must already be set by buildFloor.
  /// </summary>
  public void removeLevel() {
    Destroy(floor.gameObject);

    foreach(GameObject blockGUI in GameObject.FindGameObjectsWithTag("Block")) Destroy(blockGUI.gameObject);
    foreach(GameObject blockGUI in GameObject.FindGameObjectsWithTag("Mud"))   Destroy(blockGUI.gameObject);
    foreach(GameObject blockGUI in GameObject.FindGameObjectsWithTag("Enemy")) Destroy(blockGUI.gameObject);
    foreach(GameObject blockGUI in GameObject.FindGameObjectsWithTag("Coin"))  Destroy(blockGUI.gameObject);
  }

  /// <summary>
  /// Maps a cell type to the prefab name for the current theme. Border ignores the theme, and a
  /// type or theme not matched here gives an empty string.
  /// </summary>
  private string getThemeBlocks(string type) {
    string s = string.Empty;

    if(levelTheme == "Warehouse") {
      if(type == "Block")   s = "Crate";
      if(type == "Special") s = "Bomb";
    }
    if(levelTheme == "Snow") {
      if(type == "Block")   s = "Ice";
      if(type == "Special") s = "Snow";
    }
    if(levelTheme == "Jungle") {
      if(type == "Block")   s = "Stone";
      if(type == "Special") s = "Mud";
    }    
    if(levelTheme == "Factory") {
      if(type == "Block")   s = "Metal";
      if(type == "Special") s = "Laser";
    }  
    if(levelTheme == "Desert") {
      if(type == "Block")   s = "SandStone";
      if(type == "Special") s = "Sand";
    }  
    if(levelTheme == "Chessboard") {
      if(type == "Block")   s = "Chess";
      if(type == "Special") s = "Chess";
    }
    if(type == "Border") s = "Border";

    return s;
  }
}
