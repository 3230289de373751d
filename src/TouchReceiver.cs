/*
 * Turns the private touchDown, touchMove and touchUp handlers into dragging this object within
 * travel limits around its start position, a normalized output vector, and tap, double-tap and
 * hold events. Events go by name to touchEventTarget and, for taps, to this object's own
 * hierarchy. A 50 Hz SlowUpdate counter, reset on each press, times both taps and holds.
 */
using UnityEngine;

public class TouchReceiver : MonoBehaviour {
    public bool allowDrag = true;
    public bool DragXAxisAllow = true;
    public bool DragYAxisAllow = true;
    public GameObject touchEventTarget;
    public bool notShowUpInStandalone = false;
    public string inputButton = "";

    public bool allowTap = false;
    public bool doubleTap = false;
    private float doubleTapDelay = 0.20f;
    /// <summary>
    /// Tap bounds are in SlowUpdate ticks of 20 ms, so 20 ticks is about 0.4 s.
    /// </summary>
    private int tapMinTime = 0;
    private int tapMaxTime = 20;

    public bool allowTapHold = false;
    private bool touchHold = false;
    /// <summary>
    /// In ticks: 100 means about 2 s of holding before hold events start.
    /// </summary>
    public int tapHoldTime = 100;

    public float sense = 0.05f;
    public bool autoCenter = false;
    public bool ReverseX = false;
    public bool ReverseY = false;

    private Transform t;
    public Vector3 orgPos;
    private Vector3 downPos;
    private Vector3 downOrgPos;
    private bool down;
    private int counter = 0;
    private int counterMax = 1000;

    private float dx = 0;
    private float dy = 0;
    private float dz = 0;
    private float tapDownTime = 0;

    /// <summary>
    /// Limits are offsets from orgPos in local units.
    /// </summary>
    public Vector2 travelLimitMax = new Vector2(0.25f, 0.25f);
    public Vector2 travelLimitMin = new Vector2(-0.25f, -0.25f);

    private float prevDy;
    private float prevDx;
    public Vector2 output = Vector2.zero;
    float time_prevTap;
    public Vector3 touchPosition = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        t = transform;
        orgPos = new Vector3(t.localPosition.x, t.localPosition.y, t.localPosition.z);
        downPos = orgPos;
        InvokeRepeating("SlowUpdate", 0.02f, 0.02f); // * 50 hz = every 20 ms.
    }

    void SlowUpdate()
    {
        counter++;
        if (counter > counterMax) counter = 0;

        // Past tapHoldTime ticks, TouchDown is rebroadcast each time the counter refills (it
        // resets at the end), while TouchHold fires only once per press.
        if (down && counter > tapHoldTime && allowTapHold)
        {
            if (touchEventTarget)
            {
                touchEventTarget.BroadcastMessage("TouchDown", this.name, SendMessageOptions.DontRequireReceiver);

                if (!touchHold)
                {
                    touchHold = true;
                    touchEventTarget.BroadcastMessage("TouchHold", this.name, SendMessageOptions.DontRequireReceiver);
                }
            }
            counter = 0;
        }
    }

    void touchDown(Vector3 pos)
    {
        touchPosition = pos;

        // Only the first touchDown of a press sets the drag anchor; repeats just update
        // touchPosition.
        if (!down)
        {
            downPos = pos;
            downOrgPos = t.localPosition;
            down = true;
            counter = 0;
        }
    }

    void touchMove(Vector3 dest)
    {
        touchPosition = dest;

        if (allowDrag == true && down)
        {
            float tX = t.localPosition.x;
            float tY = t.localPosition.y;

            if (DragXAxisAllow)
            {
                // dx is total displacement since the press; Xdelta, against the last accepted dx,
                // gives this step's direction.
                dx = dest.x - downPos.x;
                float Xdelta = dx - prevDx;
                // Once past a limit, outward movement returns early, skipping Y, output and the
                // position update for this call; inward movement still applies. The test uses the
                // current position, so e.g. at offset 0.24 a move to 0.4 is still accepted.
                if ((tX - orgPos.x) < travelLimitMin.x && Xdelta < 0)
                {
                    return;
                }
                if ((tX - orgPos.x) > travelLimitMax.x && Xdelta > 0)
                {
                    return;
                }
                prevDx = dx;
            }

            if (DragYAxisAllow)
            {
                dy = dest.y - downPos.y;
                float Ydelta = dy - prevDy;
                if ((tY - orgPos.y) < travelLimitMin.y && Ydelta < 0)
                {
                    return;
                }
                if ((tY - orgPos.y) > travelLimitMax.y && Ydelta > 0)
                {
                    return;
                }
                prevDy = dy;
            }

            // calcOutput runs before the position update below, so output reflects the position
            // from the previous accepted move.
            calcOutput();

            t.localPosition = new Vector3(downOrgPos.x + dx, downOrgPos.y + dy, downOrgPos.z + dz);
        }
    }

    public void calcOutput()
    {
        float tX = t.localPosition.x;
        float tY = t.localPosition.y;

        float x = tX - orgPos.x;
        float y = tY - orgPos.y;

        // Offset is divided by the full span: with limits of ±0.25 the span is 0.5, so offset 0.25
        // gives 0.5, making in-limit output about -0.5 to 0.5.
        output = new Vector2(x / Mathf.Abs(travelLimitMax.x - travelLimitMin.x), y / Mathf.Abs(travelLimitMax.y - travelLimitMin.y));
    }

    void touchUp(Vector3 pos)
    {
        touchPosition = Vector3.zero;

        if (down)
        {
            // autoCenter only clears output; the object is not moved back.
            if (autoCenter)
            {
                resetTouch();
            }

            down = false;
            // Captured before clearing so a press that became a hold is not also counted as a tap.
            bool held = touchHold;

            if (touchHold && allowTapHold)
            {
                touchHold = false;
                touchEventTarget.BroadcastMessage("TouchRelease", this.name);
            }

            // With the defaults, a tap needs 1 to 19 ticks, about 20 to 380 ms.
            if (allowTap && !held && counter < tapMaxTime && counter > tapMinTime)
            {
                if (doubleTap)
                {
                    // In double-tap mode a tap only fires if the previous qualifying tap was
                    // within 0.2 s; every qualifying tap refreshes time_prevTap, so a third quick
                    // tap fires too.
                    if (Time.time - time_prevTap <= doubleTapDelay)
                    {
                        if (touchEventTarget != null)
                        {
                            touchEventTarget.BroadcastMessage("TouchTap", this.name, SendMessageOptions.DontRequireReceiver);
                        }
                        // A TouchCheckBox on this object or a child whose name matches this
                        // object's name toggles on this.
                        BroadcastMessage("TouchTap", this.name, SendMessageOptions.DontRequireReceiver);
                    }
                }
                else
                {
                    if (touchEventTarget != null)
                    {
                        touchEventTarget.BroadcastMessage("TouchTap", this.name, SendMessageOptions.DontRequireReceiver);
                    }
                    BroadcastMessage("TouchTap", this.name, SendMessageOptions.DontRequireReceiver);
                }
                time_prevTap = Time.time;
            }
        }
    }

    public void resetTouch()
    {
        output = Vector2.zero;
    }

    public void maxOutput()
    {
        // (1, 1) lies beyond the roughly ±0.5 that calcOutput gives for in-limit positions.
        output = new Vector2(1, 1);
    }

    public void setTouchPosition(Vector3 pos)
    {
        // Moves the object without recomputing output or the drag anchors.
        t.localPosition = pos;
    }

    public void setTouchEventTarget(GameObject target)
    {
        touchEventTarget = target;
    }

    public void setAllowHold(bool val)
    {
        allowTapHold = val;
    }
}
