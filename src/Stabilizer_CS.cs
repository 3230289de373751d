/*
 * Holds a transform at a fixed local height and fixed x and z rotation each frame. Its local x and
 * z position and its y rotation are left free to follow whatever else moves it.
 */
using UnityEngine;

public class Stabilizer_CS : MonoBehaviour
{
    public Transform This_Transform;
    public bool Is_Left;
    public float Initial_Pos_Y;
    public Vector3 Initial_Angles;
    Vector3 currentPosition;

    // Update is called once per frame
    void Update()
    {
        // Position
        currentPosition = This_Transform.localPosition;
        currentPosition.y = Initial_Pos_Y;
        // Keeps the current yaw so only pitch and roll are forced back to the stored values.
        Initial_Angles.y = This_Transform.localEulerAngles.y;

        // Set Rotation & Position
        This_Transform.localPosition = currentPosition;
        This_Transform.localEulerAngles = Initial_Angles;
    }

    void Pause(bool isPaused)
    {
        // Pausing disables the component, which stops the per-frame correction.
        enabled = !isPaused;
    }
}
