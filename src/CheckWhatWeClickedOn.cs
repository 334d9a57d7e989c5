/*
 * Static helpers cast a ray from the main camera through the mouse pointer and report the first
 * collider hit as its name, tag, parent's name or GameObject, returning an empty string or null on
 * a miss.
 */
using UnityEngine;

public class CheckWhatWeClickedOn : MonoBehaviour {

	/// <summary>
	/// Each helper casts its own ray, so a caller comparing several results in one frame pays for
	/// one raycast per call.
	/// </summary>
	public static string byName(){
		string returnString = System.String.Empty;
		Ray ray = Camera.main.GetComponent<Camera> ().ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;

		if (Physics.Raycast (ray, out hit)) {
			returnString = hit.transform.name;
		}
		return returnString;
	}
	public static string byTag(){
		string returnStr = System.String.Empty;
		Ray ray = Camera.main.GetComponent<Camera>().ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit)) {
			returnStr = hit.transform.tag;
		}
		return returnStr;
	}
	public static string byParent(){
		string returnStr = System.String.Empty;
		Ray ray = Camera.main.GetComponent<Camera>().ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		// An object with no parent gives an empty string too.
		if (Physics.Raycast (ray, out hit) && hit.transform.parent != null) {
			returnStr = hit.transform.parent.name;
		}
		return returnStr;
	}
	public static GameObject byGo(){
		GameObject returnGo = null;
		Ray ray = Camera.main.GetComponent<Camera>().ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit)) {
			returnGo = hit.transform.gameObject;
		}
		return returnGo;
	}
}
