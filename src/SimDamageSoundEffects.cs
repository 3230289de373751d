/*
 * Plays a random hit sound for each Damage message. Hits of at least bigDamage (default 200) use
 * the big-damage clips when any exist, so 250 sounds big and 150 small; without an AudioSource
 * nothing plays.
 */
using UnityEngine;

public class SimDamageSoundEffects : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip[] audioClips;
    public AudioClip[] audioClip_bigDamage;

    public float bigDamage = 200f;

    void Damage(Vector2 vDamage)
    {
        if (audioSource == null)
        {
            return;
        }
        if (vDamage.x >= bigDamage && audioClip_bigDamage.Length > 0)
        {
            PlayBigDamageSound();
        }
        else
        {
            PlaySmallDamageSound();
        }

    }

    void PlayBigDamageSound()
    {
        audioSource.PlayOneShot(audioClip_bigDamage[UnityEngine.Random.Range(0, audioClip_bigDamage.Length)]);
    }

    void PlaySmallDamageSound()
    {
        audioSource.PlayOneShot(audioClips[UnityEngine.Random.Range(0, audioClips.Length)]);
    }
}
