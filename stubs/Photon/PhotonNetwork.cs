// Stand-in for PUN classic's PhotonNetwork (the client) together with an in-process Photon master and game server, written for this project.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// This client's connection, lobby, room, networked objects and RPCs. The server side (one lobby of
/// rooms per region and game version) lives in this process; other players are what a test adds
/// through the driving members at the end. Server answers and PUN's callbacks arrive on a later frame
/// (Engine.Later), sent by name to every active GameObject as PUN classic does.
public static class PhotonNetwork
{
    public const int MAX_VIEW_IDS = 1000;

    enum State { Disconnected, Connecting, OnMaster, Joining, InRoom }

    static State state;
    static bool offline, inLobby;
    static string lobbyKey;
    static int session, ping;
    static int sendRateField, sendRateOnSerializeField;
    static float serializeTimer;
    static ServerRoom currentServerRoom;
    static Room currentRoom;
    static PhotonPlayer localPlayer;
    static readonly List<ServerRoom> rooms = new List<ServerRoom>();
    static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
    static readonly Dictionary<int, int> lastViewSubId = new Dictionary<int, int>();
    static readonly Dictionary<int, object[]> lastSerialized = new Dictionary<int, object[]>();
    static readonly Dictionary<string, MethodInfo[]> rpcMethods = new Dictionary<string, MethodInfo[]>();

    static PhotonNetwork()
    {
        Clear();
        Engine.BeforeUpdate += OnBeforeUpdate;
        Engine.Resetting += Clear;
    }

    // Disconnected, offline mode off, no rooms in any lobby, no views, default settings.
    static void Clear()
    {
        state = State.Disconnected;
        offline = inLobby = false;
        lobbyKey = null;
        session++;
        ping = 0;
        sendRateField = 20; sendRateOnSerializeField = 10; serializeTimer = 0f;
        currentServerRoom = null; currentRoom = null;
        localPlayer = new PhotonPlayer(true, -1, "");
        rooms.Clear(); views.Clear(); lastViewSubId.Clear(); lastSerialized.Clear();
        SentRPCs.Clear();
        gameVersion = null; AuthValues = null;
        autoJoinLobby = true; InstantiateInRoomOnly = true; ServerUnreachable = false;
    }

    // ---- settings ---------------------------------------------------------------------------

    public static string gameVersion { get; set; }
    public static AuthenticationValues AuthValues { get; set; }
    /// After connecting, join the region's lobby (and get its room list).
    public static bool autoJoinLobby { get; set; }
    /// Instantiate only in a room (offline mode may turn this off).
    public static bool InstantiateInRoomOnly { get; set; }

    /// Outgoing messages per second (it caps sendRateOnSerialize).
    public static int sendRate
    {
        get { return sendRateField; }
        set
        {
            sendRateField = Math.Max(1, value);
            if (sendRateOnSerializeField > sendRateField) sendRateOnSerializeField = sendRateField;
        }
    }

    /// OnPhotonSerializeView calls per second on owned views.
    public static int sendRateOnSerialize
    {
        get { return sendRateOnSerializeField; }
        set
        {
            if (value > sendRateField) Debug.LogError("Error: Can't set the OnSerialize SendRate higher than the overall SendRate.");
            sendRateOnSerializeField = Math.Max(1, Math.Min(value, sendRateField));
        }
    }

    // ---- state ------------------------------------------------------------------------------

    /// Connected to the server (on the master or in a room), or in offline mode.
    public static bool connected { get { return offline || state >= State.OnMaster; } }

    /// Offline mode: rooms are made locally, this player (id 1) is master. Not while connected.
    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            if (value == offline) return;
            if (value && state != State.Disconnected) { Debug.LogError("Can't start OFFLINE mode while connected!"); return; }
            offline = value;
            session++;
            currentServerRoom = null; currentRoom = null;
            localPlayer.ID = value ? 1 : -1;
        }
    }

    public static PhotonPlayer player { get { return localPlayer; } }
    public static string playerName { get { return localPlayer.NickName; } set { localPlayer.NickName = value ?? ""; } }

    /// The room this client is in, or null.
    public static Room room { get { return currentRoom; } }

    public static bool isMasterClient
    {
        get { return offline || (currentServerRoom != null && currentServerRoom.MasterId == localPlayer.ID); }
    }

    public static bool isNonMasterClientInRoom { get { return !isMasterClient && currentRoom != null; } }

    public static PhotonPlayer masterClient
    {
        get
        {
            if (offline) return localPlayer;
            return currentServerRoom == null ? null : FindPlayer(currentServerRoom.MasterId);
        }
    }

    /// Server time in seconds, to the millisecond (offline: Time.time).
    public static double time { get { return offline ? Time.time : Math.Round(Time.realtimeSinceStartup * 1000.0) / 1000.0; } }

    /// The round trip of the last server request, in milliseconds.
    public static int GetPing() { return ping; }

    /// The rooms listed in the lobby of the region and game version connected to (none outside it).
    public static RoomInfo[] GetRoomList()
    {
        var list = new List<RoomInfo>();
        if (inLobby)
            foreach (var r in rooms)
                if (r.Key == lobbyKey && r.IsVisible && r.Players.Count > 0) list.Add(new RoomInfo(r));
        return list.ToArray();
    }

    /// Players in rooms of the region and game version connected to.
    public static int countOfPlayersInRooms
    {
        get
        {
            int n = 0;
            if (state != State.Disconnected && state != State.Connecting)
                foreach (var r in rooms) if (r.Key == lobbyKey) n += r.Players.Count;
            return n;
        }
    }

    internal static PhotonPlayer FindPlayer(int id)
    {
        if (id == localPlayer.ID && (offline || currentServerRoom != null)) return localPlayer;
        if (currentServerRoom == null) return null;
        foreach (var p in currentServerRoom.Players) if (p.ID == id) return p;
        return null;
    }

    // ---- connecting ---------------------------------------------------------------------------

    static string Key(CloudRegionCode region, string version) { return region + "/" + version; }

    /// Connects to the region's master server with that game version; the answer comes on a later frame
    /// (the room list when autoJoinLobby is on, or OnFailedToConnectToPhoton).
    public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
    {
        if (offline || state != State.Disconnected)
        {
            Debug.LogWarning("ConnectToRegion() failed. Can only connect while in state 'Disconnected'. Current state: " + (offline ? "offline mode" : state.ToString()));
            return false;
        }
        PhotonNetwork.gameVersion = gameVersion;
        state = State.Connecting;
        float sent = Time.realtimeSinceStartup;
        Later(() =>
        {
            ping = Mathf.RoundToInt((Time.realtimeSinceStartup - sent) * 1000f);
            if (ServerUnreachable) { Failed(DisconnectCause.ExceptionOnConnect); return; }
            state = State.OnMaster;
            lobbyKey = Key(region, gameVersion);
            if (autoJoinLobby) { inLobby = true; Send("OnReceivedRoomListUpdate", null); }
        });
        return true;
    }

    static void Failed(DisconnectCause cause)
    {
        state = State.Disconnected;
        Send("OnFailedToConnectToPhoton", cause);
        Send("OnDisconnectedFromPhoton", null);
    }

    /// Leaves the room and the server (OnDisconnectedFromPhoton follows); in offline mode it only
    /// ends offline mode.
    public static void Disconnect()
    {
        if (offline) { offlineMode = false; return; }
        if (state == State.Disconnected) return;
        Drop();
        Later(() => Send("OnDisconnectedFromPhoton", null));
    }

    static void Drop()
    {
        LeaveServerRoom();
        state = State.Disconnected;
        inLobby = false;
        session++;
    }

    // ---- rooms --------------------------------------------------------------------------------

    static ServerRoom FindRoom(string name)
    {
        foreach (var r in rooms) if (r.Key == lobbyKey && r.Name == name) return r;
        return null;
    }

    static bool CanEnterRoom(string op)
    {
        if (offline ? currentRoom == null : state == State.OnMaster) return true;
        Debug.LogError(op + " failed. " + (offline ? "In offline mode you still have to leave a room to enter another."
            : "Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster."));
        return false;
    }

    /// Joins a room of the lobby; OnJoinedRoom, or OnPhotonJoinRoomFailed(object[] {code, message})
    /// when it does not exist, is closed or is full. Offline it makes the room locally.
    public static bool JoinRoom(string roomName)
    {
        if (!CanEnterRoom("JoinRoom")) return false;
        if (string.IsNullOrEmpty(roomName)) { Debug.LogError("JoinRoom failed. A roomname is required."); return false; }
        if (offline) { EnterOfflineRoom(roomName, new RoomOptions()); return true; }
        state = State.Joining;
        Later(() =>
        {
            var r = FindRoom(roomName);
            short code = 0; string msg = null;
            if (r == null) { code = 32758; msg = "Game does not exist"; }
            else if (!r.IsOpen) { code = 32764; msg = "Game closed"; }
            else if (r.Full) { code = 32765; msg = "Game full"; }
            if (code != 0) { state = State.OnMaster; Send("OnPhotonJoinRoomFailed", new object[] { code, msg }); return; }
            EnterRoom(r);
            Send("OnJoinedRoom", null);
        });
        return true;
    }

    /// Creates a room (a null name gets a unique one) and joins it as master; OnJoinedRoom, or
    /// OnPhotonCreateRoomFailed(object[] {code, message}) when the name is taken in this lobby.
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!CanEnterRoom("CreateRoom")) return false;
        var options = roomOptions ?? new RoomOptions();
        string name = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
        if (offline) { EnterOfflineRoom(name, options); return true; }
        state = State.Joining;
        Later(() =>
        {
            if (FindRoom(name) != null)
            {
                state = State.OnMaster;
                Send("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exists." });
                return;
            }
            var r = new ServerRoom(lobbyKey, name, options);
            rooms.Add(r);
            EnterRoom(r);
            Send("OnJoinedRoom", null);
        });
        return true;
    }

    static void EnterRoom(ServerRoom r)
    {
        r.AddPlayer(localPlayer);
        currentServerRoom = r;
        currentRoom = new Room(r);
        state = State.InRoom;
        inLobby = false;
    }

    static void EnterOfflineRoom(string name, RoomOptions options)
    {
        var r = new ServerRoom(null, name, options);
        r.Players.Add(localPlayer);
        r.MasterId = localPlayer.ID;
        currentRoom = new Room(r);
        Later(() => Send("OnJoinedRoom", null));
    }

    // This client leaves its room on the server; the objects instantiated in it are destroyed here.
    static void LeaveServerRoom()
    {
        var r = currentServerRoom;
        currentServerRoom = null; currentRoom = null;
        if (r == null) return;
        r.RemovePlayer(localPlayer);
        if (r.Players.Count == 0) rooms.Remove(r);
        localPlayer.ID = -1;
        foreach (var v in new List<PhotonView>(views.Values))
            if (v != null && v.instantiationId > 0) { Unregister(v); UnityEngine.Object.Destroy(v.gameObject); }
    }

    // ---- networked objects ----------------------------------------------------------------------

    /// Instantiates a prefab from Resources owned by this client, with instantiationData; the new
    /// object gets OnPhotonInstantiate(PhotonMessageInfo).
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!CanInstantiate(prefabName)) return null;
        return DoInstantiate(localPlayer.ID, localPlayer, prefabName, position, rotation, data);
    }

    /// As Instantiate, owned by the room (controlled by the master client); the master client only.
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!CanInstantiate(prefabName)) return null;
        if (!isMasterClient)
        {
            Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client should only call this as MasterClient.");
            return null;
        }
        return DoInstantiate(0, localPlayer, prefabName, position, rotation, data);
    }

    static bool CanInstantiate(string prefabName)
    {
        if (connected && (currentRoom != null || (offline && !InstantiateInRoomOnly))) return true;
        Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + (offline ? "offline mode" : state.ToString()));
        return false;
    }

    static GameObject DoInstantiate(int ownerActor, PhotonPlayer sender, string prefabName, Vector3 position, Quaternion rotation, object[] data)
    {
        var prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
            return null;
        }
        var blueprint = prefab.GetComponentsInChildren<PhotonView>(true);
        if (blueprint.Length == 0)
        {
            Debug.LogError("PhotonNetwork.Instantiate() can only instantiate objects with a PhotonView component. This prefab does not have one: " + prefabName);
            return null;
        }
        // The prefab's views carry the new ids and data into the copy (so Awake sees them), then are reset.
        var saved = new object[blueprint.Length][];
        for (int i = 0; i < blueprint.Length; i++)
        {
            var v = blueprint[i];
            saved[i] = new object[] { v.viewIdField, v.instantiationId, v.instantiationData };
            v.viewIdField = AllocateViewId(ownerActor);
            v.instantiationId = blueprint[0].viewIdField;
            v.instantiationData = data;
        }
        GameObject go;
        try { go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation); }
        finally
        {
            for (int i = 0; i < blueprint.Length; i++)
            {
                blueprint[i].viewIdField = (int)saved[i][0];
                blueprint[i].instantiationId = (int)saved[i][1];
                blueprint[i].instantiationData = (object[])saved[i][2];
                if (!blueprint[i].gameObject.activeInHierarchy) Unregister(blueprint[i]);   // an asset is no networked object
            }
        }
        var made = go.GetComponentsInChildren<PhotonView>(true);
        foreach (var v in made) Register(v);
        go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(sender, time, made[0]), SendMessageOptions.DontRequireReceiver);
        return go;
    }

    /// Network-destroys an object made by Instantiate/InstantiateSceneObject that this client controls
    /// (its own, or the room's / a left player's while master). Scene-placed views are not destroyed.
    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null) { Debug.LogError("Failed to 'network-remove' GameObject because it's null."); return; }
        var vs = targetGo.GetComponentsInChildren<PhotonView>(true);
        if (vs.Length == 0) { Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + targetGo.name); return; }
        if (currentRoom != null && !vs[0].isMine)
        {
            Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + vs[0]);
            return;
        }
        if (vs[0].instantiationId < 1)
        {
            Debug.LogError("Failed to 'network-remove' GameObject because it is missing a valid InstantiationId on view: " + vs[0] + ". Not Destroying GameObject or PhotonViews!");
            return;
        }
        foreach (var v in vs) Unregister(v);
        UnityEngine.Object.Destroy(targetGo);
    }

    internal static int AllocateViewId(int ownerActor)
    {
        int sub;
        lastViewSubId.TryGetValue(ownerActor, out sub);
        for (int i = 0; i < MAX_VIEW_IDS - 1; i++)
        {
            sub = sub % (MAX_VIEW_IDS - 1) + 1;
            int id = ownerActor * MAX_VIEW_IDS + sub;
            if (!views.ContainsKey(id)) { lastViewSubId[ownerActor] = sub; return id; }
        }
        Debug.LogError("AllocateViewID() failed. No free view id left for actor " + ownerActor);
        return 0;
    }

    internal static void Register(PhotonView v)
    {
        if (v.viewIdField == 0) return;
        PhotonView other;
        if (views.TryGetValue(v.viewIdField, out other) && other != null && !ReferenceEquals(other, v))
        {
            Debug.LogError("PhotonView ID duplicate found: " + v.viewIdField + ". New: " + v + " old: " + other + ". Maybe one wasn't destroyed on scene load?!");
            return;
        }
        views[v.viewIdField] = v;
    }

    internal static void Unregister(PhotonView v)
    {
        PhotonView other;
        if (views.TryGetValue(v.viewIdField, out other) && ReferenceEquals(other, v)) views.Remove(v.viewIdField);
        lastSerialized.Remove(v.viewIdField);
    }

    // ---- RPCs -----------------------------------------------------------------------------------

    internal static void RPC(PhotonView view, string methodName, PhotonTargets? target, PhotonPlayer targetPlayer, object[] parameters)
    {
        if (!connected) { Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!"); return; }
        if (target == null && targetPlayer == null) { Debug.LogError("RPC \"" + methodName + "\" has no target player."); return; }
        if (currentRoom == null) Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
        bool local = targetPlayer != null ? targetPlayer.ID == localPlayer.ID
            : target == PhotonTargets.All || (target == PhotonTargets.MasterClient && isMasterClient);
        bool remote = targetPlayer != null ? !local : target != PhotonTargets.MasterClient || !isMasterClient;
        if (remote && currentServerRoom != null)
            SentRPCs.Add(new SentRPC { viewID = view.viewIdField, methodName = methodName, target = target, targetPlayer = targetPlayer, parameters = parameters ?? new object[0] });
        if (local) ExecuteRpc(view, methodName, parameters, localPlayer, true);
    }

    // Calls each [PunRPC] method of that name on the view's GameObject whose parameters take the
    // arguments (plus a last PhotonMessageInfo, when it has one).
    static void ExecuteRpc(PhotonView view, string methodName, object[] args, PhotonPlayer sender, bool rethrow)
    {
        args = args ?? new object[0];
        if (view == null) { Debug.LogError("Received RPC \"" + methodName + "\" for a PhotonView that does not exist."); return; }
        int receivers = 0; bool named = false;
        foreach (var mb in view.GetComponents<UnityEngine.MonoBehaviour>())
        {
            if (mb == null) continue;
            foreach (var m in RpcMethods(mb.GetType(), methodName))
            {
                named = true;
                var ps = m.GetParameters();
                object[] call = null;
                if (ps.Length == args.Length && TypesMatch(ps, args)) call = args;
                else if (ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(PhotonMessageInfo) && TypesMatch(ps, args))
                {
                    call = new object[args.Length + 1];
                    args.CopyTo(call, 0);
                    call[args.Length] = new PhotonMessageInfo(sender, time, view);
                }
                if (call == null) continue;
                receivers++;
                try { m.Invoke(mb, call); }
                catch (TargetInvocationException e)
                {
                    if (rethrow) ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }
        if (receivers > 0) return;
        var types = new List<string>();
        foreach (var a in args) types.Add(a == null ? "null" : a.GetType().Name);
        Debug.LogError(named
            ? "PhotonView with ID " + view.viewIdField + " has no method \"" + methodName + "\" that takes " + args.Length + " argument(s): " + string.Join(",", types.ToArray())
            : "PhotonView with ID " + view.viewIdField + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: " + string.Join(",", types.ToArray()));
    }

    static bool TypesMatch(ParameterInfo[] ps, object[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            var pt = ps[i].ParameterType;
            if (args[i] == null ? pt.IsValueType && Nullable.GetUnderlyingType(pt) == null : !pt.IsInstanceOfType(args[i])) return false;
        }
        return true;
    }

    static MethodInfo[] RpcMethods(Type type, string name)
    {
        string key = type.FullName + ":" + name;
        MethodInfo[] ms;
        if (rpcMethods.TryGetValue(key, out ms)) return ms;
        var l = new List<MethodInfo>();
        for (var t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == name && m.IsDefined(typeof(PunRPC), true)) l.Add(m);
        return rpcMethods[key] = l.ToArray();
    }

    // ---- each frame: OnPhotonSerializeView (server answers and callbacks come through Engine.Later) --

    static void OnBeforeUpdate()
    {
        if (offline || state != State.InRoom) { serializeTimer = 0f; return; }
        serializeTimer += Time.unscaledDeltaTime;
        float interval = 1f / sendRateOnSerializeField;
        if (serializeTimer < interval) return;
        serializeTimer = Math.Min(serializeTimer - interval, interval);
        foreach (var v in new List<PhotonView>(views.Values))
        {
            if (v == null || !v.isMine || !v.gameObject.activeInHierarchy) continue;
            var stream = new PhotonStream(true, null);
            if (Serialize(v, stream, new PhotonMessageInfo(localPlayer, time, v))) lastSerialized[v.viewIdField] = stream.ToArray();
        }
    }

    // Calls OnPhotonSerializeView(PhotonStream, PhotonMessageInfo) on the view's GameObject's behaviours.
    static bool Serialize(PhotonView view, PhotonStream stream, PhotonMessageInfo info)
    {
        bool any = false;
        foreach (var mb in view.GetComponents<UnityEngine.MonoBehaviour>())
        {
            if (mb == null) continue;
            for (var t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, new[] { typeof(PhotonStream), typeof(PhotonMessageInfo) }, null);
                if (m == null) continue;
                any = true;
                try { m.Invoke(mb, new object[] { stream, info }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                break;
            }
        }
        return any;
    }

    // Runs a on the next frame unless the connection changed in between.
    static void Later(Action a)
    {
        int s = session;
        Engine.Later(() => { if (s == session) a(); });
    }

    // PUN's callbacks: by name to every active GameObject that has a MonoBehaviour.
    static void Send(string method, object arg)
    {
        var seen = new HashSet<GameObject>();
        foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.MonoBehaviour)))
        {
            var go = mb.gameObject;
            if (seen.Add(go) && go != null) go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
        }
    }

    // ---- driving members (the server's side, for the host and the tests) --------------------------

    /// An RPC this client sent to the server for other players.
    public class SentRPC
    {
        public int viewID;
        public string methodName;
        public PhotonTargets? target;      // null when sent to one player
        public PhotonPlayer targetPlayer;
        public object[] parameters;
    }

    /// Every RPC sent to other players while in a room (target All, Others, a remote master or player).
    public static readonly List<SentRPC> SentRPCs = new List<SentRPC>();

    /// While true, ConnectToRegion fails (OnFailedToConnectToPhoton(ExceptionOnConnect), OnDisconnectedFromPhoton).
    public static bool ServerUnreachable { get; set; }

    /// The connection breaks: OnConnectionFail(cause) (or OnFailedToConnectToPhoton(cause) while
    /// connecting), then OnDisconnectedFromPhoton, on a later frame; the room is left.
    public static void DropConnection(DisconnectCause cause)
    {
        if (offline || state == State.Disconnected) return;
        bool connecting = state == State.Connecting;
        Drop();
        Later(() =>
        {
            if (connecting) Send("OnFailedToConnectToPhoton", cause); else Send("OnConnectionFail", cause);
            Send("OnDisconnectedFromPhoton", null);
        });
    }

    /// Every player in this client's room, this one included.
    public static PhotonPlayer[] playerList
    {
        get { return currentServerRoom != null ? currentServerRoom.Players.ToArray() : new PhotonPlayer[0]; }
    }


    /// Another player joins this client's room (OnPhotonPlayerConnected on a later frame); null when
    /// not in an online room or the room is closed or full.
    public static PhotonPlayer AddRemotePlayer(string nickName)
    {
        var r = currentServerRoom;
        if (r == null || !r.IsOpen || r.Full) return null;
        var p = r.AddPlayer(new PhotonPlayer(false, 0, nickName));
        Later(() => Send("OnPhotonPlayerConnected", p));
        return p;
    }

    /// Another player leaves this client's room: its instantiated objects are destroyed, the master
    /// passes to the lowest id left, OnPhotonPlayerDisconnected follows on a later frame.
    public static void RemoveRemotePlayer(PhotonPlayer player)
    {
        var r = currentServerRoom;
        if (r == null || player == null || player == localPlayer || !r.Players.Contains(player)) return;
        r.RemovePlayer(player);
        foreach (var v in new List<PhotonView>(views.Values))
            if (v != null && v.instantiationId > 0 && v.ownerId == player.ID) { Unregister(v); UnityEngine.Object.Destroy(v.gameObject); }
        Later(() => Send("OnPhotonPlayerDisconnected", player));
    }

    /// A room other players made in a region's lobby (the first name is its creator and master);
    /// clients in that lobby get OnReceivedRoomListUpdate. False when the name is taken or no player given.
    public static bool AddLobbyRoom(CloudRegionCode region, string gameVersion, string roomName, RoomOptions options, params string[] nickNames)
    {
        string key = Key(region, gameVersion);
        foreach (var x in rooms) if (x.Key == key && x.Name == roomName) return false;
        if (string.IsNullOrEmpty(roomName) || nickNames == null || nickNames.Length == 0) return false;
        var r = new ServerRoom(key, roomName, options ?? new RoomOptions());
        foreach (var n in nickNames) r.AddPlayer(new PhotonPlayer(false, 0, n));
        rooms.Add(r);
        if (inLobby && lobbyKey == key) Later(() => { if (inLobby) Send("OnReceivedRoomListUpdate", null); });
        return true;
    }

    /// Another player's PhotonNetwork.Instantiate (or, with sceneObject, the remote master's
    /// InstantiateSceneObject) arriving here: views not mine, OnPhotonInstantiate with that sender.
    public static GameObject RemoteInstantiate(PhotonPlayer sender, string prefabName, Vector3 position, Quaternion rotation, object[] data, bool sceneObject = false)
    {
        return DoInstantiate(sceneObject ? 0 : sender.ID, sender, prefabName, position, rotation, data);
    }

    /// Another player's RPC on that view arriving here.
    public static void RemoteRPC(PhotonPlayer sender, PhotonView view, string methodName, params object[] parameters)
    {
        ExecuteRpc(view, methodName, parameters, sender, false);
    }

    /// Another player's serialized state for that view arriving here: OnPhotonSerializeView with a
    /// reading stream of these values.
    public static void RemoteSerialize(PhotonPlayer sender, PhotonView view, params object[] values)
    {
        Serialize(view, new PhotonStream(false, values), new PhotonMessageInfo(sender, time, view));
    }

    /// The values the view's OnPhotonSerializeView wrote on the last send tick (null before any).
    public static object[] LastSerialized(PhotonView view)
    {
        object[] values;
        return lastSerialized.TryGetValue(view.viewIdField, out values) ? values : null;
    }
}
