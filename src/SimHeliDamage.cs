/*
 * Escalates a helicopter's failure once SimDamagablePart reports health at or below 20 percent.
 * The first such hit starts burn damage, spawns smoke and flames, broadcasts Explode and fails a
 * rotor. Every such hit replays the alarm, and hits from the helicopter's own side are ignored.
 */
using UnityEngine;

public class SimHeliDamage : MonoBehaviour
{
    public SimDamagablePart simDamagable;
    public GameObject[] smokeFlames;
    bool isExploded = false;
    bool isBurning = false;
    public AudioSource alarm;
    public GameObject[] rotors;
    public GameObject[] engines;

    float minimumHealth = 20f;
    public bool test = false;

    void InstantiateSmokeFlames()
    {
        SendMessageUpwards("InstantiateSmokeFlamesNET", SendMessageOptions.DontRequireReceiver);
        foreach (var item in smokeFlames)
        {
            GameObject smoke = (GameObject)Instantiate(item);
            smoke.transform.parent = transform;
            smoke.transform.localPosition = Vector3.zero;
        }
    }

    void Damage(Vector2 vDamage)
    {
        if (simDamagable == null)
        {
            return;
        }

        float damagingSide = vDamage.y;
        if (damagingSide == simDamagable.mySide)
        {
            return;
        }

        if (simDamagable.health_percent <= minimumHealth)
        {
            if (!isBurning)
            {
                isBurning = true;
                // The interval is drawn once, so the burn keeps one steady rate.
                InvokeRepeating("BurnUpdate", 0, UnityEngine.Random.Range(2f, 5f));//2-5s
            }
            if (alarm)
            {
                alarm.Play();
            }
            if (!isExploded)
            {
                InstantiateSmokeFlames();
                BroadcastMessage("Explode");
                isExploded = true;

                int random = UnityEngine.Random.Range(1, 2);
                switch (random)
                {
                    case 1:
                        if (rotors.Length > 0)
                        {
                            // One random rotor fails now, and an engine failure is scheduled.
                            rotors[UnityEngine.Random.Range(0, rotors.Length)].BroadcastMessage("RotorFailed");
                            Invoke("EngineFailNow", UnityEngine.Random.Range(5, 10));//5-10s
                        }
                        break;
                    case 2:
                        EngineFailNow();
                        break;
                    default:
                        break;
                }
            }
        }
    }
    void BurnUpdate()
    {
        // Each tick deals 1% of total health as side-0 damage, so 1000 total gives 10 per tick,
        // filtered like any other hit.
        BroadcastMessage("Damage", new Vector2(0.01f * simDamagable.health_total, 0));
    }

    void EngineFailNow()
    {
        if (engines.Length > 0)
        {
            engines[UnityEngine.Random.Range(0, engines.Length)].BroadcastMessage("EngineFailed");
        }
    }
}
