/*
 * Places the object once, on wake, from a normalized position scaled by the GUI camera's
 * orthographic extents, so x and y of 1 reach half the view width and height; without guiCam
 * nothing happens.
 */
using UnityEngine;

public class TouchObjectEditor : MonoBehaviour
{
    private Camera guiCamera;
    public GameObject guiCam;
    private Transform t;
    public bool autoUpdatePosition = false;
    public Vector2 position = Vector2.zero;

    void Awake()
    {
        if (guiCam)
        {
            guiCamera = guiCam.GetComponent<Camera>();
            t = transform;

            t.localPosition = transformer(position.x, position.y, t.position.z);
        }
    }

    void Update()
    {
    }

    public Vector3 transformer(float x, float y, float z)
    {
        // With orthographicSize 5 and aspect 1.6, position (1, 0.5) becomes (8, 2.5).
        return new Vector3(x * guiCamera.aspect * guiCamera.orthographicSize, y * guiCamera.orthographicSize, z);
    }
}
