/*
 * Breaks off landing gear on hard touchdowns. For each contact on a collider carrying an
 * AutoChild, this body's own speed above maxBreakSpeed deactivates that AutoChild's targetParent,
 * so 70 against the default 65 removes it.
 */
using UnityEngine;

public class SimLandingGearDamage : MonoBehaviour
{
    public float maxBreakSpeed = 65f;
    void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            AutoChild child = contact.thisCollider.GetComponent<AutoChild>();
            if (child != null)
            {
                float colSpeed = GetComponent<Rigidbody>().velocity.magnitude;
                if (colSpeed > maxBreakSpeed)
                {
                    child.targetParent.gameObject.SetActive(false);
                }

            }
        }
    }
}
