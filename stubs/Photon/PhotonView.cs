// Stand-in for Photon PUN's PhotonView, Photon.MonoBehaviour, PunRPC, PhotonStream,
// PhotonMessageInfo and the GameObject.GetPhotonView extension. An RPC runs the [PunRPC] method
// by name on the view's object at once for All, AllBuffered and AllViaServer; Others reach no one
// in this process.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonView : UnityEngine.MonoBehaviour
{
    static int lastViewId;
    [NonSerialized] public int viewID;
    [NonSerialized] internal int ownerId;

    /// <summary>Views made with PhotonNetwork.Instantiate belong to their maker; scene views to the master.</summary>
    public bool isMine => ownerId == 0 ? PhotonNetwork.isMasterClient || !PhotonNetwork.inRoom : ownerId == PhotonNetwork.player.ID;

    void Awake() { viewID = ++lastViewId; }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others) return;
        if (gameObject == null || destroyed) return;
        foreach (var script in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
            if (Engine.Call(script, methodName, parameters ?? new object[0], m => m.GetCustomAttribute<PunRPC>() != null)) return;
        Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with [PunRPC]");
    }
}

public static class GameObjectExtensions
{
    public static PhotonView GetPhotonView(this GameObject go) => go.GetComponent<PhotonView>();
}

public class PhotonStream
{
    readonly System.Collections.Generic.List<object> data = new System.Collections.Generic.List<object>();
    int read;
    public PhotonStream(bool write) { isWriting = write; }
    public bool isWriting { get; }
    public void SendNext(object obj) => data.Add(obj);
    public object ReceiveNext() => data[read++];
}

public struct PhotonMessageInfo { }

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}
