/*
 * Holds a detachable external tank whose fuel SimFuelConsumption drains by name, and turns the
 * remaining fuel into rigidbody mass once a second.
 */
using UnityEngine;

public class SimFuelDropTank : MonoBehaviour 
{
    Rigidbody rig;
    public float emptyWeight = 50f;
    public float maxFuel_L = 1268f;//1268 L to 3352 L (335 US gallons to 885.3 US gallon)
    public float currentFuel_L = 1268f;

    public float fuelDensity = 0.81f;

    void OnEnable()
    {
        // A divided capacity matches the mass factor below, so a full tank keeps its unscaled
        // weight.
        maxFuel_L /= GlobalDifficulty.fuelConsumptionScale;  
        currentFuel_L = maxFuel_L;

        InvokeRepeating("SlowUpdate", 1f, 1f);
        rig = GetComponent<Rigidbody>();
    }

    void DropTankIden(GameObject source)
    {
        source.BroadcastMessage("DropTankReply", gameObject.GetComponent<SimFuelDropTank>());
    }

    void SlowUpdate()
    {
        if (rig)
        {
            // The clamp keeps the mass at least at emptyWeight, because currentFuel_L can be drawn
            // below zero.
            rig.mass = Mathf.Max(fuelDensity * GlobalDifficulty.fuelConsumptionScale * currentFuel_L,0f) + emptyWeight ;
        }
    }

    void JettisonDrop()
    {
        Fire();
    }

    void Fire()
    {
        // Only this component is removed, so the consumer's list entry tests false while the
        // GameObject stays.
        Destroy(gameObject.GetComponent<SimFuelDropTank>());
    }

    void ReFuel()
    {
        currentFuel_L = maxFuel_L;
    }
}
