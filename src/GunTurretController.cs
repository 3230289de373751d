/*
 * Hands a gun between its AI gunner and manual aim. Once a second, SlowUpdate switches to manual
 * aim when the main camera is named cameraAim and the helicopter autopilot is active, and switches
 * back otherwise. While manual aim is active, Update selects weapon 0 each frame and points tGun
 * at whatever a 5000-unit ray along this transform's forward hits on hitLayer.
 */
using UnityEngine;

public class GunTurretController : MonoBehaviour
{
    public CameraMountAccelPan cameraMountAccelPan;
    public CameraMountZoomPan cameraMountZoomPan;

    public LayerMask hitLayer;

    public Transform tGun;
    public RaycastHit hit;
    public Vector3 hitPoint;

    Transform t;

    public AIGunner AIGunnerToDisable;

    public SimHeliAutoPilot heliAP;
    public WeaponsManager wpManager;

    private string cameraName = "cameraAim";
    public bool isActive;

    private float range = 5000f;

    void Start()
    {
        t = transform;
        InvokeRepeating("SlowUpdate", 0f, 1f);
    }

    void SlowUpdate()
    {

        if (Camera.main.name != cameraName || !heliAP.activate)
        {
            // Component toggles and camera resets happen only on a change of state, not on every
            // tick.
            if (isActive)
            {
                AIGunnerToDisable.enabled = true;
                tGun.localEulerAngles = Vector3.zero;
                cameraMountAccelPan.enabled = false;
                cameraMountAccelPan.ResetZoomPan();
                cameraMountZoomPan.enabled = true;
                isActive = false;
            }
        }
        else
        {
            if (!isActive)
            {
                AIGunnerToDisable.enabled = false;
                AIGunnerToDisable.tGun.localEulerAngles = Vector3.zero;
                cameraMountAccelPan.enabled = true;
                cameraMountZoomPan.ResetZoomPan();
                cameraMountZoomPan.enabled = false;
                isActive = true;
            }
        }

    }

    void Update()
    {

        if (!isActive) return;

        wpManager.SetWeapon(0);

        // When the ray hits nothing, tGun keeps its last direction and hitPoint keeps its last
        // value.
        if (Physics.Raycast(t.position, t.forward, out hit, range, hitLayer))
        {
            hitPoint = hit.point;
            tGun.LookAt(hit.point);
        }

    }
}
