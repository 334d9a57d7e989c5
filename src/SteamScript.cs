/*
 * When Steam is initialized at start, logs the player's persona name and unlocks achievements
 * based on the saved level, certain hull items and the inventory size. The static helpers can be
 * called from elsewhere; they act only once SteamManager.s_EverInialized is set, and each call
 * stores stats right away.
 */
using UnityEngine;

public class SteamScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(SteamManager.Initialized){
			string name = Steamworks.SteamFriends.GetPersonaName();
			Debug.Log(name);
			if(SaveLoad.LoadPlayerStats().lvl >= 50){
				unlockAchievement("ACH_LVL");
			}if(PlayerStats.checkInventory("h1")){
				unlockAchievement("ACH_BUGGY");
			}if(PlayerStats.checkInventory("h2")){
				unlockAchievement("ACH_DOZEY");
			}if(PlayerStats.checkInventory("h3")){
				unlockAchievement("ACH_HOVERY");
			}if(PlayerStats.checkInventory("h4")){
				unlockAchievement("ACH_SPIDEY");
			}if(SaveLoad.LoadInventory().Count >= 36){
				unlockAchievement("ACH_SHOPAHOLIC");
			}
		}
	}

	public static void unlockAchievement(string achievement){
		print("UNLOCKED " + achievement);
		if(SteamManager.s_EverInialized){
			Steamworks.SteamUserStats.SetAchievement(achievement);
			Steamworks.SteamUserStats.StoreStats();
		}
	}

	public static void updateStat(string stat, int ammount){
		if(SteamManager.s_EverInialized){
			int value = 0;
			// Adds to the stored value rather than replacing it: stored 3 with ammount 2 writes 5.
			Steamworks.SteamUserStats.GetStat(stat, out value);
			Steamworks.SteamUserStats.SetStat(stat, value + ammount);
			Steamworks.SteamUserStats.StoreStats();
		}
	}
	
}
