/*
 * Holds one static dev-mode flag, false at startup.
 */
using UnityEngine;

public class GameDevMode : MonoBehaviour {
	public static bool gamedevModeActive = false;
}
