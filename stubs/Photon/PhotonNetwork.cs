// Stand-in for Photon PUN's PhotonNetwork. The game's server is not rebuilt: an in-process
// stand-in keeps the rooms of this process. Offline mode and CreateRoom put this player (ID 1) in a
// room as master; Instantiate gives each PhotonView a new viewID owned by this player; callbacks go
// to every MonoBehaviour at the next frame, as PUN's do.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum ClientState { PeerCreated, ConnectedToMaster, JoinedLobby, Joined, Disconnected }
public enum LobbyType { Default }
public enum PhotonTargets { All, Others, AllBuffered, AllViaServer }

public class TypedLobby
{
    public string name;
    public LobbyType type;
    public TypedLobby(string name, LobbyType type) { this.name = name; this.type = type; }
}

public class RoomOptions
{
    public int maxPlayers;
    public bool isOpen = true;
    public bool isVisible = true;
}

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public string name { get; set; } = string.Empty;
}

public class RoomInfo
{
    public string name { get; internal set; }
    public int maxPlayers { get; internal set; }
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    public int playerCount => players.Count;
    public bool open { get; set; } = true;
    public bool visible { get; set; } = true;
}

public class Room : RoomInfo
{
    internal int masterClientId;
}

public static class PhotonNetwork
{
    static readonly List<Room> rooms = new List<Room>();
    static bool offline;

    public static PhotonPlayer player { get; private set; } = new PhotonPlayer { ID = -1 };
    public static Room room { get; private set; }
    public static bool connected { get; private set; }
    public static bool inRoom => room != null;
    public static bool isMasterClient => room != null && room.masterClientId == player.ID;
    public static bool automaticallySyncScene { get; set; }
    public static PhotonPlayer[] playerList => room == null ? new PhotonPlayer[0] : room.players.ToArray();
    public static ClientState connectionStateDetailed { get; private set; } = ClientState.PeerCreated;

    /// <summary>Offline mode: the rooms and views of a local game, with no server.</summary>
    public static bool offlineMode
    {
        get => offline;
        set { offline = value; connected = value; if (value) connectionStateDetailed = ClientState.ConnectedToMaster; }
    }

    /// <summary>host/ and tests: forget every room and connection, as a new process.</summary>
    public static void Reset()
    {
        rooms.Clear();
        room = null;
        offline = connected = automaticallySyncScene = false;
        player = new PhotonPlayer { ID = -1 };
        connectionStateDetailed = ClientState.PeerCreated;
    }

    static void Callback(string message, params object[] args) => Engine.Post(() => Engine.Broadcast(message, args));

    public static bool ConnectUsingSettings(string gameVersion)
    {
        connected = true;
        connectionStateDetailed = ClientState.ConnectedToMaster;
        Callback("OnConnectedToMaster");
        return true;
    }

    public static bool JoinLobby(TypedLobby typedLobby)
    {
        if (!connected || offline) return false;
        connectionStateDetailed = ClientState.JoinedLobby;
        Callback("OnJoinedLobby");
        Callback("OnReceivedRoomListUpdate");
        return true;
    }

    public static RoomInfo[] GetRoomList() => rooms.Where(r => r.open && r.visible && r.playerCount > 0).ToArray<RoomInfo>();

    public static bool CreateRoom(string roomName) => CreateRoom(roomName, new RoomOptions(), null);

    public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby typedLobby)
    {
        if (!connected || room != null || rooms.Any(r => r.name == roomName)) return Failed("OnPhotonCreateRoomFailed");
        var created = new Room { name = roomName, maxPlayers = options.maxPlayers, open = options.isOpen, visible = options.isVisible };
        if (!offline) rooms.Add(created);
        Enter(created, true);
        Callback("OnJoinedRoom");
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        Room found = rooms.FirstOrDefault(r => r.name == roomName && r.open && (r.maxPlayers == 0 || r.playerCount < r.maxPlayers));
        if (!connected || room != null || found == null) return Failed("OnPhotonJoinRoomFailed");
        Enter(found, false);
        Callback("OnJoinedRoom");
        return true;
    }

    public static bool JoinRandomRoom()
    {
        Room found = rooms.FirstOrDefault(r => r.open && r.visible && (r.maxPlayers == 0 || r.playerCount < r.maxPlayers));
        return found == null ? Failed("OnPhotonRandomJoinFailed") : JoinRoom(found.name);
    }

    static bool Failed(string callback)
    {
        Callback(callback);
        return false;
    }

    static void Enter(Room target, bool asMaster)
    {
        // Player IDs here are one more than the highest ID still in the room, so the number of a
        // player who left with the highest ID can be given out again, while Photon's server never
        // reuses an actor number within a room.
        player.ID = target.players.Count == 0 ? 1 : target.players.Max(p => p.ID) + 1;
        target.players.Add(player);
        if (asMaster) target.masterClientId = player.ID;
        room = target;
        connectionStateDetailed = ClientState.Joined;
    }

    public static bool LeaveRoom()
    {
        if (room == null) return false;
        room.players.Remove(player);
        rooms.RemoveAll(r => r.playerCount == 0);
        room = null;
        connectionStateDetailed = ClientState.ConnectedToMaster;
        Callback("OnLeftRoom");
        return true;
    }

    public static void Disconnect()
    {
        if (room != null) LeaveRoom();
        offline = connected = false;
        connectionStateDetailed = ClientState.Disconnected;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null || room == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName);
            return null;
        }
        GameObject go = Object.Instantiate(prefab, position, rotation);
        foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>()) view.ownerId = player.ID;
        return go;
    }

    /// <summary>
    /// This stub destroys any object through Object.Destroy with no ownership check, while PUN logs
    /// an error and leaves the object if this client neither owns it nor is the master client.
    /// </summary>
    public static void Destroy(GameObject targetGo) => Object.Destroy(targetGo);

    /// <summary>Buffered RPCs are kept for late joiners; no one joins later in this process.</summary>
    public static void RemoveRPCs(PhotonView targetPhotonView) { }

    public static void LoadLevel(string levelName) => UnityEngine.SceneManagement.SceneManager.LoadScene(levelName);
}
