/*
 * Makes a terrain button clickable or greys it, depending on whether its terrain is compatible and
 * whether the loadout skin name passes this button's prohibit and allow lists. OnEnable greys the
 * button at once, and one second later SlowEnable decides. OnSelect copies this button's lists
 * into the static fields.
 */
using UnityEngine;
using UnityEngine.UI;
using static TerrainLib;


public class TerrainButtonManager : MonoBehaviour {
    public TerrainID terrainID;
    public static string[] global_prohibit_skin_names;
    public static string[] global_allow_skin_names;
    public string[] prohibit_skin_names;
    public string[] allow_skin_names;
    public string skin_name;


    void OnEnable() {
        BroadcastMessage("ButtonGrayed", SendMessageOptions.DontRequireReceiver);
        Invoke("SlowEnable", 1);
    }

    void SlowEnable() {
        // Each compatible terrain that differs from this one greys the button again, and the
        // matching entry decides and returns, so a terrain absent from the list stays grey.
        foreach( TerrainID t in GlobalGamePlayInterface.compatibleTerrains) {
            if (t == terrainID) {
                skin_name = LoadoutPanelManager.skinDesc;
                switch (check_skin_name(skin_name, prohibit_skin_names, allow_skin_names)) {
                    case 0://gray
                        BroadcastMessage("ButtonGrayed", SendMessageOptions.DontRequireReceiver);
                        BroadcastMessage("SkipPlayerStats", SendMessageOptions.DontRequireReceiver);
                        return;

                    case 1://green
                        BroadcastMessage("ButtonEnabled", SendMessageOptions.DontRequireReceiver);
                        return;

                    case 2://white
                        BroadcastMessage("ButtonEnabled", SendMessageOptions.DontRequireReceiver);
                        return;
                }
            } else {
                BroadcastMessage("ButtonGrayed", SendMessageOptions.DontRequireReceiver);

            }
        }
    }

    // The receivers of the broadcasts above: the map button is made clickable or greyed.
    void ButtonEnabled() { foreach (Button b in GetComponentsInChildren<Button>(true)) b.interactable = true; }
    void ButtonGrayed() { foreach (Button b in GetComponentsInChildren<Button>(true)) b.interactable = false; }

    public void OnSelect() {
        global_prohibit_skin_names = prohibit_skin_names;
        global_allow_skin_names = allow_skin_names;
    }

    /// <summary>
    /// Returns 0 if a prohibited substring occurs, else 1 if an allowed one does, else 2. Prohibit
    /// is checked first: "desert_camo" with prohibit {"camo"} and allow {"desert"} gives 0.
    /// </summary>
    public static int check_skin_name(string skin_name, string[] _prohibit_skin_names, string[] _allow_skin_names) {
        if (_prohibit_skin_names != null) { 
            foreach (string s1 in _prohibit_skin_names) {
                // Only the skin name is lowercased, so an entry with capital letters never
                // matches, and an empty entry matches every skin.
                if (skin_name.ToLower().Contains(s1)) {
                    return 0;
                }
            }
        }
        if (_allow_skin_names != null) {
            foreach (string s1 in _allow_skin_names) {
                if (skin_name.ToLower().Contains(s1)) {
                    return 1;
                }
            }
        }
        return 2;
    }
}
