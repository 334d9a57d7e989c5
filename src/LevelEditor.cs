/*
 * Builds an editable grid of blocks under a WorldContainer object and saves it. createEmptyGrid
 * fills blockList with Border on the edges and Block inside, loadLevel can turn interior cells to
 * Empty from a loaded list of ints, and then buildFloor and buildLevel instantiate the prefabs.
 * After the build, each object's name holds its cell state: mouse clicks raycast into the grid and
 * swap "Block"/"Empty" names and renderer visibility. Shift switches brush mode, and F5 writes the
 * interior cells to a text file as comma-separated 1/0 values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class LevelEditor : MonoBehaviour {

	public bool load;
	public int levelToLoad;

	public int gridWidth = 21;
	public int gridHeight = 16;

	public float tileSize = 8;

	private List<string> blockList = new List<string>();

	private GameObject worldContainer;


	void Start () {

		// worldContainer must exist before buildFloor and buildLevel parent objects to it, and
		// save reads its children.
		worldContainer = new GameObject();
		worldContainer.name = "WorldContainer";

		createEmptyGrid();

		// Runs after createEmptyGrid because it rewrites the Block entries that method added.
		if(load){
			loadLevel();
		}

		buildFloor();
		buildLevel();
	}
	
	void createEmptyGrid () {

		// The outer loop runs over gridWidth and the inner over gridHeight, so list index =
		// x*gridHeight + z; with 21x16 that is 336 entries, the outer ring marked Border.
		for(int x=0; x<gridWidth; x++){
			for(int z=0; z<gridHeight; z++){
				if(x==0 || x==gridWidth-1 || z==0 || z==gridHeight-1 ){
					blockList.Add("Border");
				}else{
					blockList.Add("Block");
				}
			}
		}
	}

	void loadLevel () {

		List<int> levelToLoadList = Camera.main.GetComponent<LoadLevel>().loadLevel( levelToLoad, false );

		int loadCount = 0;

		// Only interior "Block" cells consume loaded values, so the loaded list must hold at least
		// (gridWidth-2)*(gridHeight-2) entries, 19*14 = 266 for the defaults, in the same x-major
		// order.
		for(int i=0; i<blockList.Count; i++){
			if(blockList[i]=="Block"){
				// A loaded 0 makes the cell Empty; any other value leaves it Block.
				if(levelToLoadList[loadCount]==0){
					blockList[i] = "Empty";
				}
				loadCount++;
			}
		}
	}

	void buildLevel () {

		int count = 0;
		string blockType = string.Empty;

		for(int x=0; x<gridWidth; x++){
			for(int z=0; z<gridHeight; z++){

				// Reads blockList in the same x-then-z order createEmptyGrid filled it, so count
				// lines up with each cell.
				blockType = blockList[count];

				if(blockType=="Block" || blockType=="Border" || blockType=="Empty"){

					bool isEmpty = false;
					// Empty cells still use the Block prefab and collider, with the renderer
					// hidden, so a raycast can hit them and turn them back into blocks.
					if(blockType=="Empty"){
						blockType = "Block";
						isEmpty = true;
					}

					GameObject blockPrefab = Instantiate( Resources.Load<GameObject>("Prefabs/Blocks/"+blockType) );
					blockPrefab.transform.parent = worldContainer.transform;
					// Grid cell to world position, e.g. x=3, z=2 with tileSize 8 gives (24, 0,
					// 16).
					blockPrefab.transform.localPosition = new Vector3( x*tileSize, 0, z*tileSize);
					blockPrefab.name = blockType;
					blockPrefab.AddComponent<BoxCollider>();
					blockPrefab.GetComponent<BoxCollider>().size = new Vector3( tileSize, tileSize, tileSize);
					blockPrefab.layer = 10;
					blockPrefab.tag = "Block";

					if(isEmpty){
						blockPrefab.GetComponent<MeshRenderer>().enabled = false;
						blockPrefab.name = "Empty";
					}


				}

				count++;
			}
		}
	}

	void buildFloor(){

		GameObject floorPrefab = Instantiate( Resources.Load<GameObject>("Prefabs/Other/Floor") );
		floorPrefab.transform.parent = worldContainer.transform;
		floorPrefab.transform.localScale = new Vector3( gridWidth*tileSize, gridHeight*tileSize, 1);
		// Centres the floor under the blocks: for width 21 and tile 8, x = 84 - 4 = 80, halfway
		// between the first block at 0 and the last at 160.
		floorPrefab.transform.localPosition = new Vector3( gridWidth*tileSize*0.5f-tileSize*0.5f, 0 , gridHeight*tileSize*0.5f-tileSize*0.5f);
		floorPrefab.name = "floor";
	}


	/// <summary>
	/// When true, left click fills Empty cells; when false, left click clears Blocks. Right click
	/// clears Blocks in either mode.
	/// </summary>
	bool brushMode = true;


	void Update () {

		if(Input.GetMouseButton(0)){
			checkWhatWeClickedOn(false);
		}

		if(Input.GetMouseButton(1)){
			checkWhatWeClickedOn(true);
		}

		if(Input.GetKeyDown(KeyCode.LeftShift)){
			brushMode = !brushMode;
		}

		if(Input.GetKeyDown(KeyCode.F5)){
			save();
		}

	}

	void checkWhatWeClickedOn(bool erase){

		Ray ray = Camera.main.transform.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if( Physics.Raycast(ray, out hit)){

			if(brushMode){
				if( hit.transform.name=="Empty"){
					changeBlock(hit.transform);
				}
			}


			if(!brushMode || erase ){
				if( hit.transform.name=="Block"){
					changeBlock(hit.transform);
				}
			}
		}

	}

	void changeBlock(Transform obj){

		if(obj.name=="Block"){
			obj.name = "Empty";
			obj.GetComponent<MeshRenderer>().enabled = false;
		}else{ 
			if(obj.name=="Empty"){
				obj.name = "Block";
				obj.GetComponent<MeshRenderer>().enabled = true;
			}
		}
	}

	void save () {

		string levelString = string.Empty;

		// Border children and the floor match neither name, so only interior cells are written, in
		// creation order (x-major), which is the order loadLevel consumes.
		foreach(Transform child in worldContainer.transform){
			
			if(child.name=="Empty"){
				levelString+="0,";
			}else{
				if(child.name=="Block"){
					levelString+="1,";
				}
			}

		}

		// Drops the trailing comma left by the loop.
		levelString = levelString.Remove(levelString.Length-1);

		// Overwrites the file under Application.dataPath on each save.
		StreamWriter sr = new StreamWriter(Application.dataPath + "/Scripts/LevelEditor/ExportedLevels.txt");
		sr.Write( levelString );
		sr.Close();
	}
	
}
