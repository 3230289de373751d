using System;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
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

	// A panel under parent with T on it and its UI fields filled, as the scene holds them.
	protected static T Panel<T>(Component parent, string name, bool active = true) where T : MonoBehaviour
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent.transform);
		var c = go.AddComponent<T>();
		foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			bool ui = f.FieldType.Namespace == "UnityEngine.UI" && typeof(Component).IsAssignableFrom(f.FieldType);
			if (!ui && f.FieldType != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(f.FieldType)) continue;
			var part = new GameObject(f.Name);
			part.transform.SetParent(go.transform);
			if (f.FieldType == typeof(GameObject)) f.SetValue(c, part);
			else if (f.FieldType == typeof(Transform)) f.SetValue(c, part.transform);
			else f.SetValue(c, part.AddComponent(f.FieldType.IsAbstract ? typeof(Image) : f.FieldType));
		}
		go.SetActive(active);
		return c;
	}

	// Steps frames in real time too, for what arrives over HTTP or takes real time.
	protected static void Until(Func<bool> done, int frames = 400)
	{
		for (int i = 0; i < frames && !done(); i++) { Engine.Step(0.02f); Thread.Sleep(5); }
	}

	protected static WWW Wait(WWW w)
	{
		while (!w.isDone) Thread.Sleep(2);
		return w;
	}
}
