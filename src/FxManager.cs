/*
 * Spawns an effect prefab loaded from Resources as "FX/fx" plus the type, parents it, and adds
 * ParticleSystemAutoDestroy to it.
 */
using UnityEngine;

public class FxManager : MonoBehaviour {
	public static void spawnFX (Vector3 pos, Quaternion rot, string type,GameObject parentGo = null) {
		GameObject myObj = GameObject.Instantiate(Resources.Load<GameObject>("FX/fx" + type), pos, rot);
		if (parentGo == null){
			if (GameObject.Find("fxHolder") != null) myObj.transform.parent = GameObject.Find("fxHolder").transform;
		} else {
			myObj.transform.parent = parentGo.transform;
			// With a parent given, pos is reused as a local offset from that parent.
			myObj.transform.localPosition = pos;
		}
		myObj.AddComponent<ParticleSystemAutoDestroy>();
	}
}
