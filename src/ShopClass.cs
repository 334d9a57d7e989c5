/*
 * Holds one serializable shop entry: text identifiers, an acquired flag, a level and a cost.
 */
using UnityEngine;

[System.Serializable]
public class ShopClass {
	public string id = string.Empty;
	public string name = string.Empty;
	public string type = string.Empty;
	public string model = string.Empty;
	public bool acquired = false;
	public int lvl = 0;
	public int cost = 0;

}
