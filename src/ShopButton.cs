/*
 * Unity component that pairs a ShopClass entry with an acquired flag.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour {

	public ShopClass info;
	/// <summary>
	/// Unity serializes public fields, so an Inspector value can override this false default.
	/// </summary>
	public bool acquired = false;
}
