/*
 * Copies this component's FOV values into CameraZoomController's static fields on Start. If
 * several such components start, the last one's values remain.
 */
using UnityEngine;
public class overrideDefaultFOV : MonoBehaviour
{
    public string cameraName = "cameraAim";
    public float overrideFOV = 20;
    public float overrideMaxFOV = 100;
    public float overrideMinFOV = 20;

    void Start()
    {
        overRideFOV();
    }

    void overRideFOV()
    {
        CameraZoomController.defaultFOV = overrideFOV;
        CameraZoomController.maxFOV = overrideMaxFOV;
        CameraZoomController.minFOV = overrideMinFOV;
    }

}
