/*
 * Tracks failure of one engine and drives failure and repair through Unity messages, which carry
 * the engine name so each manager acts only on its own engine. A local hit checks health against
 * maxEngineDamage. On failure it spawns smoke prefabs under the engine transform and notifies its
 * parents, and AI aircraft then poll LateEject. RePair clears the failure and the effects unless
 * the engine has exploded.
 */
using UnityEngine;

public class SimEngineDamageManager : MonoBehaviour
{
	/// <summary>
	/// Health threshold shared by all engines: with the default of 75, health 74 fails the engine
	/// but 75 does not.
	/// </summary>
	public static float maxEngineDamage = 75f;

	public SimEngineDamageManager[] otherEngines;

	public bool isRemote;

	public bool isEngineFailed;

	public GameObject goEngine;

	public SimDamagablePart simDamage;

	public GameObject[] prefab_SmokeFlames;

	public bool isAI;

	private PartialDamageController partialDamageController;

	private SimAircraft simAircraft;

	private Transform t;

	private bool isExplode;

	private void Start()
	{
		t = base.transform;
		partialDamageController = GetComponent<PartialDamageController>();
		if ((bool)simDamage)
		{
			simAircraft = simDamage.GetComponentInChildren<SimAircraft>();
		}
	}

	private void SetAIAircraft()
	{
		isAI = true;
	}

	/// <summary>
	/// A remote engine only relays its name upward. A local engine runs the health check only if it
	/// has a PartialDamageController, and AI aircraft also relay the underscored message.
	/// </summary>
	private void Damage(Vector2 vDamage)
	{
		if (isRemote)
		{
			SendMessageUpwards("EngineDamage", t.name, SendMessageOptions.DontRequireReceiver);
			return;
		}
		if ((bool)partialDamageController)
		{
			REMOTE_EngineDamage(t.name);
		}
		if (isAI)
		{
			SendMessageUpwards("_EngineDamage", t.name, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void REMOTE_EngineDamage(string engineName)
	{
		if (!(engineName == t.name))
		{
			return;
		}
		// Default of 100 can never fall below the threshold, so an engine with no health source
		// does not fail.
		float num = 100f;
		if ((bool)partialDamageController)
		{
			num = partialDamageController.myHealthPercentage;
		}
		else if ((bool)simDamage)
		{
			num = simDamage.health_percent;
		}
		// The isEngineFailed guard stops later hits from spawning the effects again.
		if (!isEngineFailed && maxEngineDamage > num)
		{
			REMOTE_EngineFailed(engineName);
			SendMessageUpwards("_EngineFailed", t.name, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void REMOTE_EngineFailed(string engineName)
	{
		if (engineName == t.name)
		{
			isEngineFailed = true;
			if (isAI)
			{
				simDamage.BroadcastMessage("TransferLeader", SendMessageOptions.DontRequireReceiver);
				// The IsInvoking check keeps a second ejection poll from stacking; the repeat rate
				// is drawn once, between 5 and 10 seconds.
				if (!IsInvoking("LateEject"))
				{
					InvokeRepeating("LateEject", 2f, Random.Range(5f, 10f));
				}
			}
			if ((bool)goEngine)
			{
				goEngine.BroadcastMessage("EngineFailed", SendMessageOptions.DontRequireReceiver);
			}
			REMOTE_EngineFireSmokeEffects(t.name);
			SendMessageUpwards("EngineFireSmokeEffects", t.name, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Ejects only when the aircraft is at or below 1000 altitudeAGL, or has no SimAircraft, and
	/// every engine in otherEngines has failed. An empty array passes.
	/// </summary>
	private void LateEject()
	{
		if ((bool)simAircraft && simAircraft.altitudeAGL > 1000f)
		{
			return;
		}
		SimEngineDamageManager[] array = otherEngines;
		foreach (SimEngineDamageManager simEngineDamageManager in array)
		{
			if (!simEngineDamageManager.isEngineFailed)
			{
				return;
			}
		}
		simDamage.BroadcastMessage("CrashReport");
		simDamage.BroadcastMessage("EjectNow");
		SendMessageUpwards("_EjectNow", SendMessageOptions.DontRequireReceiver);
	}

	private void REMOTE_EngineFireSmokeEffects(string engineName)
	{
		if (engineName != t.name)
		{
			return;
		}
		GameObject[] array = prefab_SmokeFlames;
		foreach (GameObject original in array)
		{
			GameObject gameObject = (GameObject)Object.Instantiate(original);
			gameObject.transform.parent = t;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.name = "SmokeFlame";
		}
	}

	private void REMOTE_RepairEngine(string engineName)
	{
		isEngineFailed = false;
		RemoveAllSmokes();
	}

	private void RemoveAllSmokes()
	{
		// Destroy takes effect at frame end, so children keep their indices during this loop.
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild(i).gameObject.name == "SmokeFlame")
			{
				Object.Destroy(t.GetChild(i).gameObject);
			}
		}
	}

	private void Explode()
	{
		isExplode = true;
		RemoveAllSmokes();
	}

	private void RePair()
	{
		// Pieces whose name contains "_downed_part" are never repaired.
		if (!isExplode && !t.name.Contains("_downed_part"))
		{
			SendMessageUpwards("RepairEngine", t.name, SendMessageOptions.DontRequireReceiver);
			REMOTE_RepairEngine(t.name);
		}
	}
}
