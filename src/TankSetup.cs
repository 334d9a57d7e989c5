/*
 * Builds tank GameObjects from part choices and picks random tanks from the saved inventory.
 * UpdateInventory must run before getRandomTank, because it fills the static per-type lists that
 * the random picks index into. setupTank creates an empty parent and adds one prefab per part type
 * through createModel, which loads the prefab from Resources by type and choice, positions it and
 * tints the hull.
 */
using UnityEngine;
using System.Collections.Generic;

public class TankSetup : MonoBehaviour {
	
	public static List<string> hullList;
	public static List<string> eyeList;
	public static List<string> accList;
	public static List<string> grillList;

	public static void UpdateInventory(){
		// The lists are replaced on every call, so they match the saved inventory; item types
		// other than these four are ignored.
		hullList = new List<string> ();
		eyeList = new List<string> ();
		grillList = new List<string> ();
		accList = new List<string> ();
		List<ShopClass> ic = SaveLoad.LoadInventory ();
		for (int i = 0; i < ic.Count; i++) {
			if(ic[i].type == "Hull") hullList.Add(ic[i].model);
			if(ic[i].type == "Eyes") eyeList.Add(ic[i].model);
			if(ic[i].type == "Grill") grillList.Add(ic[i].model);
			if(ic[i].type == "Acc") accList.Add(ic[i].model);
		}
	}

	public static GameObject setupTank(TankClass theTank, bool forGui){		
		GameObject tank = new GameObject ();
		createModel (tank, "Acc", theTank.acc, theTank, theTank.colHull, forGui);
		createModel (tank, "Eyes", theTank.eyes, theTank, theTank.colHull, forGui);
		createModel (tank, "Exhaust", theTank.exhaust, theTank, theTank.colHull, forGui);
		createModel (tank, "Grill", theTank.grill, theTank, theTank.colHull, forGui);
		createModel (tank, "Hull", theTank.hull, theTank, theTank.colHull, forGui);
		// Wheels are picked by the hull choice, not by theTank.wheels.
		createModel (tank, "Wheels", theTank.hull, theTank, theTank.colHull, forGui);
		return tank;
	}

	static GameObject createModel(GameObject parent, string type, string choice, TankClass theTank, int col, bool forGui){
		// An empty or "None" choice adds nothing, and the parent is still returned.
		if (choice != string.Empty && choice != "None") {
			GameObject obj = null;
			if(type == "Acc"){
				// Accessory prefabs carry a _Prefab suffix: Acc with choice B loads
				// Prefabs/Tank/Acc/Acc_B_Prefab, while Hull with A loads Prefabs/Tank/Hull/Hull_A.
				obj = Instantiate(Resources.Load<GameObject> ("Prefabs/Tank/"+type+"/"+type+"_"+choice+"_Prefab"));
			}else{
				obj = Instantiate(Resources.Load<GameObject> ("Prefabs/Tank/"+type+"/"+type+"_"+choice));
			}
			obj.transform.parent = parent.transform;
			obj.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,0f));
			
			if (forGui) {
				// Layer 5 is Unity's built-in UI layer; for wheels and accessories only the direct
				// children are moved to it, not the root.
				if (type == "Wheels" || type == "Acc") {
					foreach(Transform t in obj.transform){
						t.gameObject.layer = 5;
					}
				}else{
					obj.layer = 5;
				}
			}
			
			if(type == "Acc"){
				if(theTank.hull == "D"){
					obj.transform.localPosition = new Vector3(0,8,2);
				}else{
					obj.transform.localPosition = new Vector3(0,5,2);
				}
				
				if(choice == "H" || choice == "I"){
					obj.transform.FindChild ("model").GetComponent<MeshRenderer>().material.color = ColorHandler.getColor(col);
				}
			}else{
				obj.transform.localPosition = Vector3.zero;
			}
			
			if(type == "Hull"){
				obj.GetComponent<MeshRenderer>().material.color = ColorHandler.getColor(col);
			}
			
		}
		return parent;
	}

	public static TankClass getRandomTank(){
		// Integer Random.Range excludes its max, so every index stays in range; an empty list
		// still throws.
		TankClass tank = new TankClass{
			hull = hullList[Random.Range(0,hullList.Count)],
			eyes = eyeList[Random.Range(0,eyeList.Count)],
			acc = accList[Random.Range(0,accList.Count)],
			exhaust = "A",
			grill = grillList[Random.Range(0,grillList.Count)],
			colHull = Random.Range(0,ColorHandler.colAmmount)
		};
		return tank;
	}

}

[System.Serializable]
public class TankClass{
	public int id;
	public int colHull;
	public string acc = "A";
	public string eyes = "A";
	public string exhaust = "A";
	public string grill = "A";
	public string hull = "A";
	public string wheels = "A";

}
