/*
 * Opens URL only when a TouchTap source equals buttonName and the global platform distribution
 * equals platform.
 */
using UnityEngine;

public class OpenURLOnTap : MonoBehaviour
{
    public string URL;
    public GlobalDist.PlatformDistribution platform;
    public string buttonName;

    void TouchTap(string source)
    {
        if (source == buttonName && GlobalDist.platDist == platform)
        {
            Debug.Log("hi" + Time.time);
            Application.OpenURL(URL);
        }
    }
}
