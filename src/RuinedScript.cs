/*
 * Plays out the wreck of a destroyed object. On start it attaches effect copies and spawns one
 * explosion, then breaks goParts off one at a time at random delays. Each part gets a heavy
 * Rigidbody carrying the wreck's velocity. Hitting ground explodes again and either destroys the
 * wreck on a hard impact or messages DestroyMe; hitting water spawns a splash and destroys it.
 */
using UnityEngine;
using System.Collections;

public class RuinedScript : MonoBehaviour
{
    public GameObject[] CameraPivot_prefabs;
    public GameObject[] goParts;
    public GameObject Explosion_prefab;
    public GameObject Smoke_prefab;
    public GameObject[] effects_prefab;
    public GameObject waterSplash;
    float breakMaxDelay = 1;
    float breakMinDelay;
    public int partCount;
    public bool isExploded;
    public bool autoDestroy = true;

    void Awake()
    {
    }

    // Use this for initialization
    void Start ()
	{
		foreach (GameObject effect_prefab in effects_prefab)
		{
			GameObject effect = Instantiate (effect_prefab, transform.position, transform.rotation) as GameObject;
			effect.transform.parent = transform;
            effect.transform.localPosition = Vector3.zero;
        }
        if( Explosion_prefab)
        {
            Instantiate(Explosion_prefab, transform.position, transform.rotation);
        }
        partCount =  goParts.Length;
        Invoke("SlowStart", 0);
		Invoke ("BreakAPart",Random.Range(breakMinDelay,breakMaxDelay));
	}

	void BreakAPart()
	{
        // Parts go from last to first: with 3 parts the ticks use indices 2, 1 and 0, and the
        // fourth tick takes partCount to -1 and ends the chain.
        partCount--;
        if( partCount >= 0 )
        {
            GameObject goPart = goParts[partCount];
            if (goPart)
            {
                foreach (GameObject effect_prefab in effects_prefab)
                {
                    GameObject effect = Instantiate(effect_prefab, transform.position, transform.rotation) as GameObject;
                    effect.transform.parent = goPart.transform;
                    effect.transform.localPosition = Vector3.zero;
                }
                goPart.AddComponent<Rigidbody>();
                goPart.GetComponent<Rigidbody>().mass = Random.Range(500f, 2000f);
                // Reads this object's own Rigidbody, so the wreck needs one.
                goPart.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
                goPart.layer = 25;
            }
            Invoke("BreakAPart", Random.Range(breakMinDelay, breakMaxDelay));
        }
	}

	void SlowStart()
	{
        GameObject eject = GameObject.FindGameObjectWithTag("EjectedPilot");
        if(eject)
        {
            return;
        }
	}

    void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            if (contact.otherCollider.gameObject.layer == 8) // Ground detection
            {
                // With the maximum at zero, later delays are also zero, so the remaining parts
                // break off without waiting.
                breakMaxDelay = 0f;
                isExploded = true;
                if (Explosion_prefab) {
                    Instantiate(Explosion_prefab, transform.position, transform.rotation);
                }
                // Only an impact above 50 relative speed with autoDestroy destroys the wreck at
                // once; otherwise DestroyMe is messaged on this object and its children, which
                // here starts the 30-second wait.
                if (collision.relativeVelocity.magnitude > 50 && autoDestroy) {
                    if(Smoke_prefab) {
                        GameObject go = Instantiate(Smoke_prefab, transform.position, transform.rotation) as GameObject;
                        go.transform.parent = transform;
                    }
                    Destroy(gameObject);
                            
                } else {
                    BroadcastMessage("DestroyMe");
                }
                // Only the first ground or water contact is handled per collision.
                break;
            }
            else if (contact.otherCollider.gameObject.layer == 4) // Water detection
            {

                if(waterSplash) {
                    Instantiate(waterSplash, contact.point, Quaternion.identity);
                }
                Destroy(gameObject);
                break;
            }
        }

    }
	
	IEnumerator DestroyMe() {
		yield return new WaitForSeconds(30);
        if (autoDestroy) 
        {
			Destroy(gameObject);
		}
	}
}
