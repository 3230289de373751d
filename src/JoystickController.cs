/*
 * Runs an on-screen joystick knob. Dragging moves this transform away from its start point,
 * limited to MovementRange on each axis, and output gives the offset per axis in -1..1. Releasing
 * snaps the knob back and zeroes output.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JoystickController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    Vector3 m_StartPos;
    Transform t;
    public float MovementRange = 100;
    public Vector2 output = Vector2.zero;
    float scale = 1f;
   
    void Start()
    {
        t = transform;
        m_StartPos = t.position;

        // MovementRange is set for a 1024-pixel-wide screen; at 2048 the scale is 2, so 100
        // becomes 200 pixels.
        scale = Screen.width / 1024f;
        MovementRange = (float)(MovementRange * scale);
    }

    void OnEnable() {
        output = Vector2.zero;
    }

    public void OnDrag(PointerEventData data)
    {
        Vector3 newPos = Vector3.zero;
        // Each axis is truncated to int and clamped on its own, so the reach is a square: a drag
        // 150 px right with range 100 clamps to 100 and gives output.x = 1.
        int deltaX = (int)(data.position.x - m_StartPos.x);
        newPos.x = Mathf.Clamp(deltaX, -MovementRange, MovementRange);
        int deltaY = (int)(data.position.y - m_StartPos.y);
        newPos.y = Mathf.Clamp(deltaY, -MovementRange, MovementRange);

        t.position = newPos + m_StartPos;

        output = new Vector2(newPos.x / MovementRange, newPos.y / MovementRange);
    }

    public void OnPointerUp(PointerEventData data)
    {
        t.position = m_StartPos;
        output = Vector2.zero;
    }

    public void OnPointerDown(PointerEventData data)
    {
    }
}
