using UnityEngine;

/// <summary>
/// The data of one vehicle, on its hangar display prefab: shop texts and ratings, the player
/// prefab to spawn, its kind, and the terrains it can be flown on.
/// </summary>
public class AircraftInfo : MonoBehaviour {

	public enum AircraftType {
		land_fighter,
		carrier_fighter,
		bomber,
		aa,
		tank,
		infantry,
		naval
	}

	public AircraftLockUnlock.StoreAircraft myAircraftCode;
	public AircraftType type;
	public string aircraftName;
	public string playerPrefabName;
	public Sprite aircraftImage;
	[Multiline]
	public string description;
	[Multiline]
	public string spec;

	// Ratings shown on the hangar sliders.
	public float speed;
	public float arm;
	public float survival;

	public bool allowFuelConfig = true;
	public bool allowGunConvConfig = true;

	public TerrainLib.TerrainID[] compatibleTerrains;
}
