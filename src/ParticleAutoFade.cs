/*
 * Stops a smoke emitter once, detaches it from its parent and adds TimedDestroy to it.
 */
using UnityEngine;

public class ParticleAutoFade : MonoBehaviour
{
    public ParticleEmitter particleEmiter;

    bool isDone;

    void FadeSmokeParticle()
    {
        if (particleEmiter != null && isDone == false)
        {
            // Set first, so repeated calls do nothing and TimedDestroy is added only once.
            isDone = true;
            particleEmiter.emit = false;
            particleEmiter.transform.parent = null;
            particleEmiter.gameObject.AddComponent<TimedDestroy>();
        }
    }

}
