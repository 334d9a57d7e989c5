/*
 * Scatters a number of copies of an FX prefab around a point, each with random offset, size and
 * rotation, on layer 9, optionally recoloured.
 */
using UnityEngine;

public class MeshEmitHandler : MonoBehaviour {
	
	public static void startMeshEmitter (string fxType, int ammount, Vector3 pos, float minSize, float maxSize, float ranRange,bool newColor, int color){
		for (int x = 0; x < ammount; x++){
			GameObject dude = GameObject.Instantiate(Resources.Load<GameObject>("FX/fx" + fxType));
			if (GameObject.Find("fxHolder") != null)  dude.transform.parent = GameObject.Find("fxHolder").transform;
			// Offset is within ±ranRange on x and z, and from 1 to 1+ranRange above pos.
			Vector3 ranPos = new Vector3(Random.Range(-ranRange,ranRange),Random.Range(0,ranRange) + 1,Random.Range(-ranRange,ranRange));
			dude.transform.position = pos + ranPos;
			dude.layer = 9;
			float ranSize = Random.Range(minSize,maxSize);
			dude.transform.localScale = new Vector3(ranSize,ranSize,ranSize);
			// Integer overload: whole degrees 0 to 359, the same on all three axes.
			float ranRot = Random.Range(0,360);
			dude.transform.localRotation = Quaternion.Euler(ranRot,ranRot,ranRot);
			if (newColor)dude.GetComponent<MeshRenderer>().material.color = ColorHandler.getColor(color);
		}
		
	}
}
