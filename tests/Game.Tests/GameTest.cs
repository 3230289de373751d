using UnityEngine;
using Xunit;

// The engine's world and the services' state are static, as Unity's are: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh world and fresh stand-in state.
public abstract class GameTest
{
	protected GameTest()
	{
		Engine.Reset();
	}

	// A child object with a component, as a prefab or scene holds it.
	protected static T Child<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go.AddComponent<T>();
	}

	// The player joins with a side, which sets the "mySide" player property that kill credit reads
	// (as GameManagerNET.OnJoinedRoom does), and spawns as GameManager.Spawn does offline.
	protected static void Spawn(string callsign, int side)
	{
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.InstantiateInRoomOnly = false;
		PhotonNetwork.playerName = callsign;
		Global.playerSide = side;
		PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "mySide", side } });
		Global.PlayerAircraftName = "P-51";
		new GameObject("SeaLevel").tag = "SeaLevel";
		var net = new GameObject("P-51_network");
		net.AddComponent<PhotonView>();
		Resources.Add("P-51_network", Engine.Prefab(net));
		var gm = new GameObject("GameManager");
		gm.SetActive(false);
		gm.AddComponent<GameManager>().Spawn(new GameObject("SpawnSpot").transform);
	}
}
