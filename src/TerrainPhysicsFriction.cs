using UnityEngine;

/// <summary>
/// The ground grip of the loaded terrain (1 = firm ground). Vehicles scale their engine power or
/// wheel speed by it when they start; set lower for sand, snow or mud.
/// </summary>
public class TerrainPhysicsFriction : MonoBehaviour {

	public float terrainPhysicsFrictionFactor = 1f;

}
