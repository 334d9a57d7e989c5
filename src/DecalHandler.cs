/*
 * Spawns a decal prefab named by type just above a point, with a random whole-degree yaw and a
 * random uniform scale from 1 to 1.5, under the fxHolder object.
 */
using UnityEngine;

public class DecalHandler : MonoBehaviour
{
	
	public static void spawnDecal(Vector3 pos,string type){
		
		GameObject go = Instantiate(Resources.Load<GameObject>("Decal/Decal_" + type),pos + new Vector3(0,0.1f,0) ,Quaternion.Euler(0,Random.Range(0,360),0));
		go.transform.parent = GameObject.Find("fxHolder").transform;
		
		float size = Random.Range(1,1.5f);
		go.transform.localScale = new Vector3(size,size,size);
		
		if(type == "Crater"){
			// Integer Random.Range excludes its maximum, so this picks fxCrater1 to fxCrater3; the
			// splash branch below picks 1 to 5.
			int randomNum = Random.Range(1,4);
			go.transform.FindChild("Quad").GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Sprites/fxCrater" + randomNum);
		}
		if(type == "Splash" || type == "SplashBlue" || type == "SplashRed" || type == "SplashSand"){
			int randomNum = Random.Range(1,6);
			go.transform.FindChild("Quad").GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Sprites/fxSplash" + randomNum);
		}
		
	}
	
	
}
