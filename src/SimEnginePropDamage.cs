/*
 * Damages a propeller when it touches a non-trigger collider. It swaps in a damaged mesh, disables
 * the listed objects, marks the linked engine failed and notifies the aircraft. Contacts are
 * ignored until LateStart sets act, 20 seconds after Start. Hitting a layer 0 object while the
 * engine turns above 5 RPM also sends damage to that object. AI aircraft then poll LateEject, and
 * RePair restores the mesh.
 */
using UnityEngine;

public class SimEnginePropDamage : MonoBehaviour
{
	public SimEngineDamageManager engineDamageManager;

	public SimEnginePropDamage[] otherProps;

	public int mySide;

	public PhotonPlayer ownerPlayer;

	public MeshFilter meshPropDamaged;

	public MeshFilter meshProp;

	public bool isAI;

	public SimAircraft simAircraft;

	public GameObject[] targetToDestroyGameObjects;

	private Mesh meshPropNormal;

	private Rigidbody mainRig;

	private SimTurbineEngine engine;

	private bool act;

	public bool isDamaged;

	private GameObject otherGO;

	private void SetAIAircraft()
	{
		isAI = true;
	}

	private void Start()
	{
		if ((bool)engineDamageManager && (bool)engineDamageManager.simDamage)
		{
			simAircraft = engineDamageManager.simDamage.GetComponentInChildren<SimAircraft>();
		}
		base.gameObject.layer = 16;
		// Keeps the undamaged mesh so RePair can swap it back.
		meshPropNormal = meshProp.sharedMesh;
		if ((bool)engineDamageManager && (bool)engineDamageManager.goEngine)
		{
			engine = engineDamageManager.goEngine.GetComponent<SimTurbineEngine>();
		}
		Invoke("LateStart", 20f);
	}

	private void LateStart()
	{
		act = true;
	}

	private void SetRigidbodyRef(Rigidbody rig)
	{
		mainRig = rig;
	}

	private void SetSide(int side)
	{
		mySide = side;
	}

	private void SetOwnerPlayer(PhotonPlayer _ownerPlayer)
	{
		ownerPlayer = _ownerPlayer;
	}

	private void OnTriggerStay(Collider other)
	{
		if (!act || other.isTrigger)
		{
			return;
		}
		if (engineDamageManager.simDamage == null)
		{
			return;
		}
		// This branch runs on every stay contact and calls ExecutePropDamage even when the prop is
		// already damaged. The layer 8 and 0 branch below runs only once per damage, since both
		// flags it checks get set.
		if (other.gameObject.layer == 0 && engine.engineRPM > 5f)
		{
			ExecutePropDamage();
			// otherGO holds only the latest contact, so overlapping contacts share one target.
			otherGO = other.gameObject;
			Invoke("LateDamage", 0f);
		}
		if (!isDamaged && !engineDamageManager.isEngineFailed && (other.gameObject.layer == 8 || other.gameObject.layer == 0))
		{
			ExecutePropDamage();
		}
	}

	private void LateDamage()
	{
		// The Vector2 packs 10 damage with mySide as its y component.
		otherGO.SendMessageUpwards("Damage", new Vector2(10f, mySide), SendMessageOptions.DontRequireReceiver);
	}

	private void ExecutePropDamage_NAME(string partName)
	{
		if (partName == base.gameObject.name)
		{
			ExecutePropDamage();
		}
	}

	/// <summary>
	/// Target objects are disabled on every call, but the one-time effects run only while isDamaged
	/// is false.
	/// </summary>
	private void ExecutePropDamage()
	{
		GameObject[] array = targetToDestroyGameObjects;
		foreach (GameObject gameObject in array)
		{
			if ((bool)gameObject)
			{
				gameObject.SetActive(value: false);
			}
		}
		if (!isDamaged)
		{
			isDamaged = true;
			// This also reaches this object's own ExecutePropDamage_NAME, which calls back here.
			// isDamaged is already true, so the callback stops after the disable loop.
			SendMessageUpwards("ExecutePropDamage_NAME", base.gameObject.name, SendMessageOptions.DontRequireReceiver);
			SendMessageUpwards("ExecutePropDamage_REMOTE", SendMessageOptions.DontRequireReceiver);
			if ((bool)mainRig)
			{
				mainRig.BroadcastMessage("PropDamaged", SendMessageOptions.DontRequireReceiver);
				if (isAI)
				{
					mainRig.BroadcastMessage("TransferLeader", SendMessageOptions.DontRequireReceiver);
					if (!IsInvoking("LateEject"))
					{
						InvokeRepeating("LateEject", 2f, Random.Range(5f, 10f));
					}
				}
			}
			if ((bool)GetComponent<AudioSource>())
			{
				GetComponent<AudioSource>().Play();
			}
			// Setting the engine's failure flag directly skips its health check and smoke effects.
			engineDamageManager.isEngineFailed = true;
			if ((bool)engineDamageManager.goEngine)
			{
				engineDamageManager.goEngine.BroadcastMessage("EngineFailedDisrupt", SendMessageOptions.DontRequireReceiver);
			}
			if ((bool)meshProp)
			{
				meshProp.mesh = meshPropDamaged.sharedMesh;
			}
		}
	}

	/// <summary>
	/// Ejects only when low, or with no SimAircraft, and every prop in otherProps is damaged. An
	/// empty array passes.
	/// </summary>
	private void LateEject()
	{
		if ((bool)simAircraft && simAircraft.altitudeAGL > 1000f)
		{
			return;
		}
		SimEnginePropDamage[] array = otherProps;
		foreach (SimEnginePropDamage simEnginePropDamage in array)
		{
			if (!simEnginePropDamage.isDamaged)
			{
				return;
			}
		}
		mainRig.BroadcastMessage("CrashReport");
		mainRig.BroadcastMessage("EjectNow");
		SendMessageUpwards("_EjectNow", SendMessageOptions.DontRequireReceiver);
	}

	private void RePair()
	{
		// Clearing isDamaged lets a later contact damage the prop again.
		isDamaged = false;
		if ((bool)meshPropNormal && (bool)meshProp)
		{
			meshProp.mesh = meshPropNormal;
		}
	}
}
