/*
 * Ends a part visually: Destroyed swaps it for a ruin, StruckWater for a splash, and Explode adds
 * fire and smoke while it stays in place. Each path runs once per object through its own flag;
 * Destroyed and StruckWater arrive as messages from SimDamagablePart.
 */
using UnityEngine;

public class SimDamagePartBlowUp : MonoBehaviour
{
    public GameObject ruin_prefab;
    public GameObject explosion_prefab;

    public GameObject waterSplashPrefab;
    public bool isDestroyed = false;

    public GameObject[] fire_smoke_prefabs;

    public GameObject[] gameObjectsToDisableAfterExplode;
    public bool isExplode = false;
    public bool isStruckWater = false;

    void Start()
    {
        if (GetComponent<Rigidbody>())
        {
            // Gives children this part's rigidbody.
            BroadcastMessage("SetRigidbodyRef", GetComponent<Rigidbody>(), SendMessageOptions.DontRequireReceiver);
        }
    }
    void Destroyed()
    {
        if (isDestroyed == false)
        {
            gameObject.layer = 0;
            isDestroyed = true;

            // No explosion after a water strike, which already showed a splash.
            if (explosion_prefab && isStruckWater == false)
            {
                Instantiate(explosion_prefab, transform.position, Quaternion.identity);
            }

            // Without a ruin prefab the part is not destroyed and stays in the scene.
            if (ruin_prefab == null)
            {
                return;
            }
            GameObject ruinInstatiate = (GameObject)Instantiate(ruin_prefab, transform.position, transform.rotation);

            // The ruin inherits this part's velocity and spin, with continuous collision
            // detection, so the falling wreck keeps moving.
            if (ruinInstatiate.GetComponent<Rigidbody>())
            {
                ruinInstatiate.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Continuous;
                ruinInstatiate.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
                ruinInstatiate.GetComponent<Rigidbody>().angularVelocity = GetComponent<Rigidbody>().angularVelocity;
            }
            Destroy(gameObject);
        }
    }

    void StruckWater()
    {
        if (isStruckWater)
        { return; }
        isStruckWater = true;
        if (waterSplashPrefab)
        {
            Instantiate(waterSplashPrefab, transform.position, Quaternion.identity);
        }

        //Now destroy the part
        if (gameObject)
        {
            Destroy(gameObject);
        }
    }

    void Explode()
    {
        if (isExplode)
        {
            return;
        }
        isExplode = true;
        gameObject.layer = 0;

        if (explosion_prefab)
        {
            Instantiate(explosion_prefab, transform.position, Quaternion.identity);
        }

        foreach (GameObject smoke_prefab in fire_smoke_prefabs)
        {
            GameObject smokeInstantiate = (GameObject)Instantiate(smoke_prefab, transform.position, transform.rotation);
            // Fire and smoke are parented and centred on this part, so they move with it.
            smokeInstantiate.transform.parent = transform;
            smokeInstantiate.transform.localPosition = Vector3.zero;
        }

        foreach (GameObject go in gameObjectsToDisableAfterExplode)
        {
            go.SetActive(false);
        }
    }
}
