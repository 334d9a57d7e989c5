using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The saved profile's gold, exp, level and inventory. Callers pass the new value of a stat, not a
/// change.
/// </summary>
public class PlayerStats : MonoBehaviour {

	public static void addStats(int player, string stat, int value){
		PlayerStatsClass stats = SaveLoad.LoadPlayerStats();
		if(stat == "gold") stats.gold = value;
		if(stat == "exp") stats.exp = value;
		if(stat == "lvl") stats.lvl = value;
		SaveLoad.SavePlayerStats(stats);
	}

	public static void addToInventory(ShopClass item){
		List<ShopClass> inventory = SaveLoad.LoadInventory();
		inventory.Add(item);
		SaveLoad.SaveInventory(inventory);
	}

	public static bool checkInventory(string id){
		foreach(ShopClass item in SaveLoad.LoadInventory()){
			if(item.id == id) return true;
		}
		return false;
	}
}

[System.Serializable]
public class PlayerStatsClass {
	public string name = string.Empty;
	public int gold;
	public int exp;
	// A new player starts at level 1; LevelUpClass.levelUp gives 0 below it.
	public int lvl = 1;
}
