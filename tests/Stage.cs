// Test helper: a local stage started from the lobby, and the layout a test needs.
using System.Linq;
using UnityEngine;

public static class Stage
{
    /// <summary>Starts a local game with Random's seed set; the seed picks the layout, theme and mode.</summary>
    public static Play Start(int seed, bool secondPlayer = false)
    {
        var p = new Play();
        p.Do("Space", "Space");
        if (secondPlayer) p.Do("RightControl");
        Random.InitState(seed);
        p.Do("Return");
        return p;
    }

    public static string Theme => GameObject.Find("floor").GetComponent<MeshRenderer>().material.name.Replace("matFloor_", "");

    /// <summary>Takes away every block but the border, every bug, coin and mud.</summary>
    public static void Clear()
    {
        foreach (string tag in new[] { "Block", "Enemy", "Coin", "Mud" })
            foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
                if (go.GetComponent<BlockScript>()?.type != "Border") Object.Destroy(go);
        Engine.Step();
    }

    /// <summary>A networked prefab on tile (x, z), as GameSetup places them.</summary>
    public static GameObject Place(string prefab, int x, int z)
    {
        GameObject go = PhotonNetwork.Instantiate(prefab, Vector3.zero, Quaternion.identity, 0);
        go.transform.parent = GameObject.Find("WorldContainer").transform;
        go.transform.localPosition = new Vector3(x * 8, 0, z * 8);
        return go;
    }

    public static GameObject Block(int x, int z, string name = "Crate") => Place("Prefabs/Blocks/" + name + "Prefab", x, z);

    public static GameObject Bug(int x, int z, string type = "Green")
    {
        GameObject bug = Place("Controller/EnemyController", x, z);
        bug.GetPhotonView().RPC("setBugType", PhotonTargets.AllBuffered, type);
        return bug;
    }

    /// <summary>Only a bug next to player 1's tank, walled in so that its one way is onto the tank.</summary>
    public static void BugBesideTheTank()
    {
        Clear();
        Block(1, 12);
        Block(2, 13);
        Bug(1, 13);
    }

    /// <summary>Only one bug, crushed at once by a block that player 1's tank pushes.</summary>
    public static void CrushTheLastBug(Play p)
    {
        Clear();
        Block(1, 13);
        Bug(1, 12);
        p.Do("hold S 0.05", "Space");
    }

    public static GameObject Tank(int player = 1) =>
        GameObject.FindGameObjectsWithTag("Player").FirstOrDefault(t => t.GetComponent<PlayerScript>().playerNum == player);

    /// <summary>The tile a transform stands on.</summary>
    public static (int, int) Tile(GameObject go) =>
        (Mathf.RoundToInt(go.transform.position.x / 8), Mathf.RoundToInt(go.transform.position.z / 8));
}
