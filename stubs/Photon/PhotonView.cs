// Stand-in for PUN classic's Photon.MonoBehaviour, PhotonView, PunRPC, PhotonTargets, PhotonMessageInfo and PhotonStream, written for this project.
using System;
using System.Collections.Generic;

namespace Photon
{
    /// A MonoBehaviour with a shortcut to the PhotonView on its GameObject.
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

/// Marks a method that PhotonView.RPC may call.
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

/// Who an RPC goes to.
public enum PhotonTargets { All, Others, MasterClient }

/// Who sent an RPC, instantiation or serialized state, and when (PhotonNetwork.time at sending).
public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;
    readonly double sentTime;

    public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
    {
        sender = player; sentTime = timestamp; photonView = view;
    }

    public double timestamp { get { return sentTime; } }
}

/// The values one OnPhotonSerializeView call writes (isWriting) or reads, in order.
public class PhotonStream
{
    readonly List<object> data;
    int next;
    public bool isWriting { get; private set; }

    public PhotonStream(bool write, object[] incomingData)
    {
        isWriting = write;
        data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public void SendNext(object obj)
    {
        if (!isWriting) { UnityEngine.Debug.LogError("Error: you cannot write/send to this stream as it's not writing! (isWriting == false)"); return; }
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        if (isWriting) { UnityEngine.Debug.LogError("Error: you cannot read this stream as it's writing! (isWriting == true)"); return null; }
        return data[next++];
    }

    internal int Count { get { return data.Count; } }
    internal object[] ToArray() { return data.ToArray(); }
}

/// A networked object's id, owner and instantiation data; the target of RPCs. View ids are
/// owner * 1000 + n; owner 0 is the scene (the master client controls it).
public class PhotonView : Photon.MonoBehaviour
{
    internal int viewIdField;
    internal int instantiationId;   // the first view id of the PhotonNetwork.Instantiate call that made it; 0 for scene-placed views
    bool didAwake;
    object[] instantiationDataField;

    public object[] instantiationData { get { return instantiationDataField; } set { instantiationDataField = value; } }

    public int viewID
    {
        get { return viewIdField; }
        set
        {
            PhotonNetwork.Unregister(this);
            viewIdField = value;
            if (didAwake && value != 0) PhotonNetwork.Register(this);
        }
    }

    internal int ownerId { get { return viewIdField / PhotonNetwork.MAX_VIEW_IDS; } }

    /// The owner in the room; null for scene views and when the owner has left.
    public PhotonPlayer owner { get { return PhotonNetwork.FindPlayer(ownerId); } }

    /// Owned by this client, or a scene view (or one whose owner left) while this client is master.
    public bool isMine
    {
        get
        {
            int id = ownerId;
            return id == PhotonNetwork.player.ID || (PhotonNetwork.isMasterClient && PhotonNetwork.FindPlayer(id) == null);
        }
    }

    // A view placed in the scene gets a scene view id here, as the editor gives it one.
    void Awake()
    {
        didAwake = true;
        if (viewIdField == 0) viewIdField = PhotonNetwork.AllocateViewId(0);
        PhotonNetwork.Register(this);
    }

    void OnDestroy() { PhotonNetwork.Unregister(this); }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.RPC(this, methodName, target, null, parameters);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        PhotonNetwork.RPC(this, methodName, null, targetPlayer, parameters);
    }

    public override string ToString()
    {
        return string.Format("View ({0}) {1} ({2})", viewIdField, this ? gameObject.name : "GO==null", ownerId == 0 ? "scene" : "owner " + ownerId);
    }
}
