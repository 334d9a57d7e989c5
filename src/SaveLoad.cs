/*
 * Stores game data as BinaryFormatter files under Application.persistentDataPath, one file each
 * for settings, a tank list, player stats, inventory, an ID counter and controller bindings.
 * FirstTimeStart writes default contents for any missing file, which gives SaveTank and LoadTank
 * four tank slots to index. Each Save call overwrites its file entirely, and each Load returns a
 * fresh default object when the file is absent. LoadId both reads and advances the counter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class SaveLoad : MonoBehaviour {

    /// <summary>
    /// Only missing files are written; existing saves are left untouched.
    /// </summary>
    public static void FirstTimeStart()
    {

        if (!File.Exists(Application.persistentDataPath + "/savedSettings.de"))
        {
            SaveSettings(new SettingsClass());
        }

        if (!File.Exists(Application.persistentDataPath + "/saveTankList.de"))
        {
            List<TankClass> theTankList = new List<TankClass>();

            // Four default tanks give slots 0 to 3.
            theTankList.Add(new TankClass());
            theTankList.Add(new TankClass());
            theTankList.Add(new TankClass());
            theTankList.Add(new TankClass());

            SaveTankList(theTankList);
        }

        if (!File.Exists(Application.persistentDataPath + "/savedPlayerStats.de"))
        {
            SavePlayerStats(new PlayerStatsClass());
        }

        if (!File.Exists(Application.persistentDataPath + "/savedInventory.de"))
        {
            SaveInventory(new List<ShopClass>());
        }

        if (!File.Exists(Application.persistentDataPath + "/savedIDs.de"))
        {
            // The counter starts at 0, so the first LoadId returns 1.
            SaveId(0);
        }

        if (!File.Exists(Application.persistentDataPath + "/savedController.de"))
        {
            SaveControllerInput(new AllPlayersInputClass());
        }
    }




    /// <summary>
    /// Reads, changes and rewrites the whole list; id must be within the stored list, or the
    /// indexer throws ArgumentOutOfRangeException, as it does for any id when the file is missing
    /// and the list is empty.
    /// </summary>
    public static void SaveTank(TankClass tank, int id)
    {       
        List<TankClass> theTankList = LoadTankList();

        theTankList[id] = tank;

        SaveTankList(theTankList);
    }

    public static void SaveTankList(List<TankClass> theSaveList)
    {   
        BinaryFormatter bf = new BinaryFormatter();

        //Application.persistentDataPath is a string

        FileStream file = File.Create(Application.persistentDataPath + "/saveTankList.de");

        // File.Create truncates an existing file, so the new list replaces the earlier contents
        // completely.
        bf.Serialize(file, theSaveList);

        file.Close();
    }

    public static void SaveId(int num)
    {
        BinaryFormatter bf = new BinaryFormatter();

        //Application.persistentDataPath is a string

        FileStream file = File.Create(Application.persistentDataPath + "/savedIDs.de");

        bf.Serialize(file, num);

        file.Close();
    }

    public static void SavePlayerStats(PlayerStatsClass info)
    {
        BinaryFormatter bf = new BinaryFormatter();

        //Application.persistentDataPath is a string

        FileStream file = File.Create(Application.persistentDataPath + "/savedPlayerStats.de");

        bf.Serialize(file, info);

        file.Close();
    }

    public static void SaveInventory(List<ShopClass> theSaveList)
    {   
        BinaryFormatter bf = new BinaryFormatter();

        //Application.persistentDataPath is a string

        FileStream file = File.Create(Application.persistentDataPath + "/savedInventory.de");

        bf.Serialize(file, theSaveList);

        file.Close();
    }

    public static void SaveSettings(SettingsClass info)
    {
        BinaryFormatter bf = new BinaryFormatter();

        FileStream file = File.Create(Application.persistentDataPath + "/savedSettings.de");

        bf.Serialize(file, info);

        file.Close();
    }

    public static void SaveControllerInput(AllPlayersInputClass info)
    {
        BinaryFormatter bf = new BinaryFormatter();

        FileStream file = File.Create(Application.persistentDataPath + "/savedController.de");

        bf.Serialize(file, info);

        file.Close();
    }




    /// <summary>
    /// Loads the whole list to return one entry; id has the same range rule as in SaveTank.
    /// </summary>
    public static TankClass LoadTank(int id)
    {
        List<TankClass> theTankList = LoadTankList();

        return theTankList[id];
    }
    
    public static List<TankClass> LoadTankList()
    {
        List<TankClass> savedTanks = new List<TankClass>();

        if (File.Exists(Application.persistentDataPath + "/saveTankList.de"))
        {
            BinaryFormatter bf = new BinaryFormatter();

            using FileStream file = File.Open(Application.persistentDataPath + "/saveTankList.de", FileMode.Open, FileAccess.Read, FileShare.Read);

            savedTanks = ((List<TankClass>)bf.Deserialize(file));
        }

        return savedTanks;
    }

    /// <summary>
    /// Returns the next number and stores it at once, so each call hands out a new value; a stored
    /// 5 returns 6 and saves 6, and no file returns 1.
    /// </summary>
    public static int LoadId()
    {
        int num = 0;

        if (File.Exists(Application.persistentDataPath + "/savedIDs.de"))
        {
            BinaryFormatter bf = new BinaryFormatter();

            using FileStream file = File.Open(Application.persistentDataPath + "/savedIDs.de", FileMode.Open, FileAccess.Read, FileShare.Read);

            num = (int)(bf.Deserialize(file));
        }

        // This runs after the read stream's block has ended, so the file is closed before
        // File.Create reopens it.
        SaveId(num + 1);

        return num + 1;
    }

    public static PlayerStatsClass LoadPlayerStats()
    {
        PlayerStatsClass playerInfo = new PlayerStatsClass();

        if (File.Exists(Application.persistentDataPath + "/savedPlayerStats.de"))
        {
            BinaryFormatter bf = new BinaryFormatter();

            using FileStream file = File.Open(Application.persistentDataPath + "/savedPlayerStats.de", FileMode.Open, FileAccess.Read, FileShare.Read);

            playerInfo = (PlayerStatsClass)(bf.Deserialize(file));
        }

        return playerInfo;
    }

    public static List<ShopClass> LoadInventory()
    {
        List<ShopClass> playerInventory = new List<ShopClass>();

        if (File.Exists(Application.persistentDataPath + "/savedInventory.de"))
        {
            BinaryFormatter bf = new BinaryFormatter();

            using FileStream file = File.Open(Application.persistentDataPath + "/savedInventory.de", FileMode.Open, FileAccess.Read, FileShare.Read);

            playerInventory = ((List<ShopClass>)bf.Deserialize(file));
        }

        return playerInventory;
    }

    /// <summary>
    /// PlayerInput.getPlayerInput calls this on every lookup.
    /// </summary>
    public static SettingsClass LoadSettings()
    {
        SettingsClass info = new SettingsClass();

        if (File.Exists(Application.persistentDataPath + "/savedSettings.de"))
        {
            BinaryFormatter bf = new BinaryFormatter();

            using FileStream file = File.Open(Application.persistentDataPath + "/savedSettings.de", FileMode.Open);

            info = (SettingsClass)(bf.Deserialize(file));
        }

        return info;
    }

    public static AllPlayersInputClass LoadControllerInput()
    {
        AllPlayersInputClass info = new AllPlayersInputClass();

        if (File.Exists(Application.persistentDataPath + "/savedController.de"))
        {
            BinaryFormatter bf = new BinaryFormatter();

            using FileStream file = File.Open(Application.persistentDataPath + "/savedController.de", FileMode.Open);

            info = (AllPlayersInputClass)(bf.Deserialize(file));
        }

        return info;
    }

}
