using UnityEngine;
using System.Collections;

/// <summary>
/// On the master this spawns one shared scene object per spawn point. Other clients adopt the copy
/// whose id matches.
/// </summary>
public class SpawnOnStart : MonoBehaviour {
	public GameObject prefab;
	public GameObject target;
	public string id;
	public string resourcesPath = string.Empty;
	public string resourcesName = string.Empty;
	public bool forceScale;
	public bool copyMeshCollider;
	public bool isLoadResourceAsync;

	private Transform tSeaLevel;
	private bool first_time = true;

	void Awake()
	{
		// An object tagged SeaLevel must exist at Awake, or this throws.
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
	}

	void OnEnable()
	{
		// A random 0 to 20 s delay staggers spawning across spawn points.
		BroadcastMessage("LateStart", Random.Range(0f, 20f));
	}

	IEnumerator LateStart(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);

		// This MasterClient will be not Server, and this client's priority is low, so we don't always spawn it when first time enter game.
		// If scene object already exist, then reuse them and get only 1 copy across network.
		if (PhotonNetwork.isMasterClient && target==null && transform.childCount==0)		// Well.. new spawned object always zero child.
		{
			// Spawns only on the master and only when nothing is attached yet. Otherwise existing
			// copies are collected.
			object[] data = new object[2];
			// id is the MD5 of this object's name path to the root. The same hierarchy gives the
			// same id on every client.
			id = GlobalSecurity.Md5Sum(Build_ID_name_recursively(transform));
			data[0] = id;
			// Instantiation data: index 0 is the id, index 1 is the offset from here to sea level.
			data[1] = tSeaLevel.position-transform.position;

			if (prefab == null && resourcesName != string.Empty)
			{
				Resources.UnloadUnusedAssets();
				if (isLoadResourceAsync)		// Load resource Async
				{
					ResourceRequest rr = Resources.LoadAsync(resourcesPath+resourcesName);
					while(!rr.isDone)
					{
						yield return new WaitForSeconds(0.5f);
					}

					prefab = rr.asset as GameObject;
				}
				else		// Load resource immediately
				{
					prefab = Resources.Load<GameObject>(resourcesPath+resourcesName);
				}
			}

			// Photon loads the prefab by name from Resources, so it must exist there under
			// prefab.name.
			target = PhotonNetwork.InstantiateSceneObject(prefab.name, transform.position, transform.rotation, 0, data);
			target.transform.parent = transform;
			target.transform.localPosition = Vector3.zero;
			target.transform.localEulerAngles = Vector3.zero;
			if (forceScale) target.transform.localScale = new Vector3(1f, 1f, 1f);

			// must copy meshCollider if we copy ground object
			// because ground objects are not instantiate shared mesh but directly point to shared mesh
			if (copyMeshCollider)
			{
				MeshCollider mc = gameObject.GetComponent<MeshCollider>();
				if (mc && mc.sharedMesh)
				{
					// The collider mesh moves to the spawned object and is removed here, leaving
					// one collider.
					target.GetComponent<MeshCollider>().sharedMesh = mc.sharedMesh;
					Destroy(gameObject.GetComponent<MeshCollider>());
				}
			}

			// if this object is spawn parent object, then collect them after we spawn them over network
			SendMessageUpwards("_CollectChildren", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			CollectChildren();
		}
	}

	/// <summary>
	/// Collects at most once per instance, 3 s after the first call.
	/// </summary>
	void REMOTE_CollectChildren()		// This is alias of RemoteProcedureCall, not spawning object, but find them instead.
	{
		if (first_time)
		{
			first_time = false;
			Invoke("CollectChildren", 3f);
		}
	}

	void CollectChildren()
	{
		id = GlobalSecurity.Md5Sum(Build_ID_name_recursively(transform));

		AIGroundSyncDamage[] allObjects = FindObjectsOfType<AIGroundSyncDamage>();
		// Every matching object is re-parented. With duplicates, target ends as the last one
		// found.
		foreach(AIGroundSyncDamage netObj in allObjects)
		{
			if (netObj.id == id)
			{
				target = netObj.gameObject;
				netObj.gameObject.transform.parent = transform;
				netObj.gameObject.transform.localPosition = Vector3.zero;
				netObj.gameObject.transform.localEulerAngles = Vector3.zero;
				if (forceScale) netObj.transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
	}

	void OnDisable()
	{
		if (target)
		{
			// The master destroys the object across the network. Others destroy only their local
			// copy.
			if (PhotonNetwork.isMasterClient)
			{
				PhotonNetwork.Destroy(target);
			}
			else
			{
				Destroy(target);
			}
		}
	}

	void OnDestroy()
	{
		// Destruction runs the same cleanup as disabling.
		OnDisable();
	}

	/// <summary>
	/// Builds the path from this object up to the root, e.g. "Tank/Spawns/World".
	/// </summary>
	string Build_ID_name_recursively(Transform _t)
	{
		string _n = _t.name;

		if (_t.parent != null)
		{
			_n += "/"+Build_ID_name_recursively(_t.parent);
		}

		return _n;
	}
}
