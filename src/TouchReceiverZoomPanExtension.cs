/*
 * Each physics step turns a TouchReceiver's output into pan deltas for one finger or a pinch zoom
 * magnitude for two. Pan is the step-to-step change in output times panSense; zoom is the change
 * in doubled finger distance divided by screen DPI. firstTime makes the first two-finger step a
 * zero-zoom baseline, and zero panel output resets everything.
 */
using UnityEngine;

public class TouchReceiverZoomPanExtension : MonoBehaviour
{
    public TouchInput touchInput;
    public TouchReceiver touchPanel;

    public float panX;
    public float panY;

    private float X;
    private float Y;
    private float prevX;
    private float prevY;
    private float panSense = 50;
    public float zoom_mag;
    private float prevDistance;

    private float zoomSense = 2;
    private bool firstTime = true;
    private bool useMouse;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // While touchInput's object is inactive, the previous values follow the current ones, so a
        // later delta starts from the latest output.
        if (!touchInput.gameObject.activeSelf)
        {
            prevX = X;
            prevY = Y;
        }

        if (touchPanel.output.magnitude > 0)
        {
            // Touch counts other than one or two leave pan and zoom unchanged.
            if (touchInput.touchCount == 1)
            {
                X = touchPanel.output.x;
                Y = touchPanel.output.y;

                firstTime = true;

                // Output x going from 0.10 to 0.12 gives panX 1.0.
                panX = (X - prevX) * panSense;
                panY = (Y - prevY) * panSense;

                prevX = X;
                prevY = Y;

                zoom_mag = 0;
            }
            else if (touchInput.touchCount == 2)
            {
                float distance = Vector2.Distance(touchInput.touchPoints[0].pos2, touchInput.touchPoints[1].pos2) * zoomSense;

                if (firstTime)
                {
                    prevDistance = distance;
                }

                firstTime = false;

                if (Screen.dpi > 0)
                {
                    // Fingers spreading 20 units grow the doubled distance by 40, so at 160 dpi
                    // zoom_mag is 0.25.
                    zoom_mag = (distance - prevDistance) / Screen.dpi;
                }
                else
                {
                    zoom_mag = (distance - prevDistance) / 132.0f;
                }

                prevDistance = distance;
            }
        }
        else
        {
            X = 0;
            Y = 0;
            prevX = 0;
            prevY = 0;
            panX = 0;
            panY = 0;

            if (!useMouse)
            {
                zoom_mag = 0;
            }
            else
            {
                // With useMouse, zoom eases toward zero instead of stopping at once.
                zoom_mag = Mathf.Lerp(zoom_mag, 0.0f, Time.deltaTime * 10.0f);
            }
            firstTime = true;
        }
    }

    void Update() {

    }
}
