/*
 * Every half second, sets whether a named display object's renderer shows, based on this camera's
 * enabled flag and the main camera's name. Start also makes the camera full-screen and clears it
 * to solid black. PilotEjected destroys the object, and OnDestroy then hides the display.
 * DisableCameras must run before EnableCameras so that the saved state exists.
 */
using UnityEngine;

public class OUTSIDE_SCR_control : MonoBehaviour
{
    public string UIdisplayName = "displayRWR";
    public bool auto_off_If_Inside = true;

    GameObject display;
    bool camState;

    void Start()
    {
        // The first check runs after 0.5 seconds and repeats every 0.5 seconds, so the display can
        // lag a camera change by up to half a second.
        InvokeRepeating("SlowUpdate", .5f, .5f);
        GetComponent<Camera>().rect = new Rect(0, 0, 1f, 1f);

        // The lookup runs only once. If no active object has this name, display stays null and
        // SlowUpdate returns early every time.
        display = GameObject.Find(UIdisplayName);//will be off if not in use
        GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
        GetComponent<Camera>().backgroundColor = Color.black;

    }

    void OnDestroy()
    {
        if (display)
        {
            display.GetComponent<Renderer>().enabled = false;
        }
    }


    void SlowUpdate()
    {
        if (display == null) return; // destroyed
        // With the tail camera as main, the display follows this camera. Otherwise,
        // auto_off_If_Inside hides the display whatever the camera's state.
        if (Camera.main.name == "cameraTail")	//tail on main, shows HUD static
        {
            display.GetComponent<Renderer>().enabled = GetComponent<Camera>().enabled;
        }
        else if (auto_off_If_Inside) //main camera
        {
            display.GetComponent<Renderer>().enabled = false;
        }
        else if (GetComponent<Camera>().enabled)
        {
            display.GetComponent<Renderer>().enabled = true;  //if camera is on, show HUD static
        }
        else
        {
            display.GetComponent<Renderer>().enabled = false;
        }
    }

    void PilotEjected()
    {
        Destroy(gameObject);
    }

    void DisableCameras()
    {
        // The saved flag lets EnableCameras restore the earlier state. Two DisableCameras calls in
        // a row save false, so the camera stays off afterwards.
        camState = GetComponent<Camera>().enabled;
        GetComponent<Camera>().enabled = false;
    }
    void EnableCameras()
    {
        GetComponent<Camera>().enabled = camState;
    }

}
