/*
 * Switches view output between a normal camera and a VR controller object depending on the
 * distribution platform. It also silences every AudioSource in the scene for the first five
 * seconds.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject VRController;

    AudioListener audioListener;

    AudioSource[] aud;

    /// <summary>
    /// Only sources that exist at Awake are disabled. SlowStart then enables every AudioSource
    /// found five seconds later, including ones that were disabled for other reasons.
    /// </summary>
    private void Awake()
    {
        audioListener = gameObject.GetComponent<AudioListener>();

        var audios = FindObjectsOfType(typeof(AudioSource));
        foreach (AudioSource aud in audios)
        {
            aud.enabled = false;
        }

        Invoke("SlowStart", 5f);
    }

    void SlowStart()
    {
        var audios = FindObjectsOfType(typeof(AudioSource));
        foreach (AudioSource aud in audios)
        {
            aud.enabled = true;
        }
    }

    public void EnableCamera()
    {
        // On Oculus Go only the VR controller object is switched. On other platforms the audio
        // listener and the Camera component are switched.
        if (GlobalDist.platDist == GlobalDist.PlatformDistribution.OCULUS_GO)
        {
            if (VRController)
            {
                VRController.SetActive(true);
            }
        }
        else
        {
            if (audioListener)
            {
                audioListener.enabled = true;
            }

            GetComponent<Camera>().enabled = true;
        }

        
    }

    public void DisableCamera()
    {
        if (GlobalDist.platDist == GlobalDist.PlatformDistribution.OCULUS_GO)
        {
            if (VRController != null && VRController.activeSelf)
            {
                VRController.SetActive(false);
            }
        }
        else
        {
            if (audioListener)
            {
                audioListener.enabled = false;
            }

            GetComponent<Camera>().enabled = false;
        }

        
    }

    public void IgnoreGUILayer()
    {
        // A GUILayer component has to be on this object.
        GUILayer gl = GetComponent<GUILayer>();
        gl.enabled = false;
    }
}
