// Stand-in for PUN classic's players, rooms and connection settings (PhotonPlayer, RoomInfo, Room, RoomOptions, AuthenticationValues, CloudRegionCode, DisconnectCause), written for this project.
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// The Photon Cloud regions the game offers.
public enum CloudRegionCode { eu = 0, us = 1, asia = 2, usw = 6 }

/// Why a connection could not be made or was lost.
public enum DisconnectCause
{
    ExceptionOnConnect, Exception, DisconnectByServerTimeout, DisconnectByClientTimeout,
    DisconnectByServerLogic, DisconnectByServerUserLimit, InvalidRegion, MaxCcuReached
}

/// The user id sent to the server on connect.
public class AuthenticationValues
{
    public string UserId { get; set; }
    public AuthenticationValues() { }
    public AuthenticationValues(string userId) { UserId = userId; }
}

/// A lobby type; the scripts pass only null (the default lobby).
public class TypedLobby { }

/// Settings of a room to create.
public class RoomOptions
{
    public bool IsVisible = true;
    public bool IsOpen = true;
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby = new string[0];
    public bool PublishUserId;
}

/// A player in a room: this client's (PhotonNetwork.player) or another one.
public class PhotonPlayer
{
    public readonly bool isLocal;
    public int ID { get; internal set; }
    public string NickName { get; set; }
    public string name { get { return NickName; } set { NickName = value; } }
    public Hashtable CustomProperties { get; internal set; }

    internal PhotonPlayer(bool isLocal, int id, string nickName)
    {
        this.isLocal = isLocal;
        ID = id;
        NickName = nickName ?? "";
        CustomProperties = new Hashtable();
    }

    /// Merges string-keyed properties (null removes a key); with expected values the server applies
    /// the change only when every expected key holds that value now.
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        if (propertiesToSet == null) return;
        if (!ServerRoom.Matches(CustomProperties, expectedValues)) return;
        ServerRoom.Merge(CustomProperties, propertiesToSet);
    }

    public override bool Equals(object obj) { var p = obj as PhotonPlayer; return p != null && p.ID == ID; }
    public override int GetHashCode() { return ID; }

    public override string ToString()
    {
        if (string.IsNullOrEmpty(NickName)) return string.Format("#{0:00}{1}", ID, PhotonNetwork.masterClient == this ? "(master)" : "");
        return string.Format("'{0}'{1}", NickName, PhotonNetwork.masterClient == this ? "(master)" : "");
    }
}

/// A room as the server keeps it (in every client's region lobby).
internal class ServerRoom
{
    internal string Key, Name;
    internal int MaxPlayers;
    internal bool IsOpen, IsVisible, PublishUserId;
    internal Hashtable Props = new Hashtable();
    internal string[] LobbyProps;
    internal readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();
    internal int NextActorId = 1, MasterId;

    internal ServerRoom(string key, string name, RoomOptions o)
    {
        Key = key; Name = name;
        MaxPlayers = o.MaxPlayers; IsOpen = o.IsOpen; IsVisible = o.IsVisible; PublishUserId = o.PublishUserId;
        if (o.CustomRoomProperties != null) Merge(Props, o.CustomRoomProperties);
        LobbyProps = o.CustomRoomPropertiesForLobby ?? new string[0];
    }

    internal bool Full { get { return MaxPlayers > 0 && Players.Count >= MaxPlayers; } }

    internal PhotonPlayer AddPlayer(PhotonPlayer p)
    {
        p.ID = NextActorId++;
        Players.Add(p);
        if (Players.Count == 1) MasterId = p.ID;
        return p;
    }

    /// Removes a player; the one with the lowest id left becomes master.
    internal void RemovePlayer(PhotonPlayer p)
    {
        Players.Remove(p);
        if (MasterId != p.ID) return;
        MasterId = 0;
        foreach (var q in Players) if (MasterId == 0 || q.ID < MasterId) MasterId = q.ID;
    }

    /// Copies the string-keyed entries of set into target; a null value removes its key.
    internal static void Merge(Hashtable target, Hashtable set)
    {
        foreach (var e in new List<KeyValuePair<object, object>>(set))
        {
            var key = e.Key as string;
            if (key == null) continue;
            if (e.Value == null) target.Remove(key); else target[key] = e.Value;
        }
    }

    internal static bool Matches(Hashtable current, Hashtable expected)
    {
        if (expected == null) return true;
        foreach (var e in expected) if (!Equals(current[e.Key], e.Value)) return false;
        return true;
    }
}

/// A room as listed in the lobby: its lobby-listed properties, player count and state.
public class RoomInfo
{
    internal readonly ServerRoom server;
    internal RoomInfo(ServerRoom server) { this.server = server; }

    internal virtual Hashtable Props()
    {
        var h = new Hashtable();
        foreach (var k in server.LobbyProps) if (server.Props.ContainsKey(k)) h[k] = server.Props[k];
        return h;
    }

    public Hashtable CustomProperties { get { return Props(); } }
    public string Name { get { return server.Name; } }
    public string name { get { return server.Name; } }
    public int PlayerCount { get { return server.Players.Count; } }
    public int playerCount { get { return server.Players.Count; } }
    public byte MaxPlayers { get { return (byte)server.MaxPlayers; } }
    public int maxPlayers { get { return server.MaxPlayers; } }
    public bool open { get { return server.IsOpen; } }
    public bool visible { get { return server.IsVisible; } }
}

/// The room this client is in (PhotonNetwork.room). Its custom properties are this client's copy.
public class Room : RoomInfo
{
    readonly Hashtable props = new Hashtable();
    internal Room(ServerRoom server) : base(server) { ServerRoom.Merge(props, server.Props); }

    internal override Hashtable Props() { return props; }

    public new int MaxPlayers { get { return server.MaxPlayers; } set { server.MaxPlayers = (byte)value; } }
    public new bool open { get { return server.IsOpen; } set { server.IsOpen = value; } }
    public new bool visible { get { return server.IsVisible; } set { server.IsVisible = value; } }

    /// The server applies the change (string keys; null removes a key) when every expected key holds
    /// that value now (always without expected values); this client's copy follows it.
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        if (propertiesToSet == null || !ServerRoom.Matches(server.Props, expectedValues)) return;
        ServerRoom.Merge(server.Props, propertiesToSet);
        ServerRoom.Merge(props, propertiesToSet);
    }
}
