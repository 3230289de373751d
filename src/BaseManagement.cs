/*
 * Tracks who holds a capture base as one value from -100 (team 2 holds it) to +100 (team 1 holds
 * it), with the master client as the only writer. Any client sends signed changes to the master by
 * RPC, either from a player standing in the trigger or from damage events. The master clamps the
 * value, runs OccupyCheck and pushes the new absolute value to the other clients, who run
 * OccupyCheck too. OccupyCheck compares the value with prevHealth to swap the flag, toggle team
 * objects, set ownerTeamID and show notices, then stores the value in prevHealth. Clients that
 * join later ask the master for the active team and the current value.
 */
using UnityEngine;

public class BaseManagement : Photon.MonoBehaviour
{
    public static float captureSpeed = 1f;
    static string str_losing_control = "We're losing control of ";
    static string str_taking_control = "We're about to take control of ";
    static string str_under_attack = "We are under attack at ";
    static string str_we_attack = "We are attacking ";
    static string str_we_captured = "We have secured ";
    static string str_enemy_captured = "The enemy has captured ";

    public int baseID = 1;
    public int ownerTeamID;
    public float ownerHealth = 100;
    public SpawnLocation refSpawnLocation;
    public GameObject go_Team_1;
    public GameObject go_Team_2;
    public Texture team_1_flag;
    public Texture team_2_flag;
    public Transform tFlag;
    public Renderer renFlag;

    GameObject flightEnv;

    float prevTime,prevHealth;

    /// <summary>
    /// The master runs OccupyCheck once on its starting values so the flag and team objects match.
    /// Other clients fetch the master's state instead.
    /// </summary>
    void Start()
    {
        // OccupyCheck and ShowNotification both use flightEnv, so an object with this tag has to
        // exist when the scene starts.
        flightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");
        
        if (PhotonNetwork.isMasterClient)
        {
            OccupyCheck();
        }
        else
        {
            photonView.RPC("RPC_Request_OwnerHealth_Update", PhotonTargets.MasterClient);
        }
    }

    void OnTriggerStay(Collider other)
    {
        // prevTime limits each base to one change request per second while something tagged Player
        // stays inside.
        if (other.tag == "Player" && Time.time - prevTime > 1)
        {
            prevTime = Time.time;

            // The direction comes from the local player's side, not from the collider: team 1
            // pushes the value up and team 2 pushes it down.
            if (Global.playerSide == 1)
            {
                if (ownerHealth < 100)
                {
                    photonView.RPC("RPC_OwnerHealth_Change", PhotonTargets.MasterClient, captureSpeed);
                }
            }
            else if (Global.playerSide == 2)
            {
                if (ownerHealth > -100)
                {
                    photonView.RPC("RPC_OwnerHealth_Change", PhotonTargets.MasterClient, -captureSpeed);
                }
            }
        }

        // The flag rises with the size of the value whatever its sign, for example ±50 targets a
        // height of 2.5. It only moves while something is in the trigger.
        tFlag.localPosition = Vector3.Lerp(tFlag.localPosition, new Vector3(0, 5 * (Mathf.Abs(ownerHealth) / 100), 0), Time.deltaTime);
    }

    /// <summary>
    /// The vector packs base ID in x, damage in y and team in z. For example, y = 3400 rounds to a
    /// change of 3, anything from 5500 up caps at 5, and values under 500 send 0.
    /// </summary>
    void CaptureByDamage(Vector3 _damage)
    {
        if (_damage.x == baseID )
        {
            Debug.Log(this.gameObject.name + " - Damaged => " + _damage);

            int team_id = (int)_damage.z;
            float captureSpd = Mathf.Clamp(Mathf.Round(_damage.y/1000), 0, 5);

            if (team_id == 1)
            {
                if (ownerHealth < 100)
                {
                    photonView.RPC("RPC_OwnerHealth_Change", PhotonTargets.MasterClient, captureSpd);
                }
            }
            else if (team_id == 2)
            {
                if (ownerHealth > -100)
                {
                    photonView.RPC("RPC_OwnerHealth_Change", PhotonTargets.MasterClient, -captureSpd);
                }
            }
        }
    }

    void Update()
    {
    }

    void OccupyCheck()
    {
        // Milestone notices fire only when the previous value is exactly one of these marks. For
        // example, 75 followed by 74 warns team 1 that the base is under attack.
        if (prevHealth == 99 || prevHealth == 75 || prevHealth == 50 || prevHealth == 25)
        {
            if (ownerHealth < prevHealth)
            {
                ShowNotification(str_under_attack, str_we_attack);
            }
            else if (ownerHealth > 99)
            {
                ShowNotification(str_we_captured, str_enemy_captured);
            }
        }

        if (prevHealth == -99 || prevHealth == -75 || prevHealth == -50 || prevHealth == -25)
        {
            if (ownerHealth > prevHealth)
            {
                ShowNotification(str_we_attack, str_under_attack);
            }
            else if (ownerHealth < -99)
            {
                ShowNotification(str_enemy_captured, str_we_captured);
            }
        }

        if (ownerHealth < -95)
        {
            // The team-1 object is hidden once the value is past -95, and the team-2 object once
            // it is past +95.
            go_Team_1.SetActive(false);
        }

        if (ownerHealth > 95)
        {
            go_Team_2.SetActive(false);
        }

        if (ownerHealth < 0)
        {
            renFlag.material.SetTexture("_MainTex", team_2_flag);
            if (prevHealth == 0)
            {
                ShowNotification(str_losing_control, str_taking_control);
            }

            // ownerTeamID changes only beyond ±95, so between those bounds the last owner is kept.
            // Every check made while past the bound repeats the broadcast.
            if (ownerHealth <= -95)
            {
                ownerTeamID = 2;

                go_Team_2.SetActive(true);

                flightEnv.BroadcastMessage("OnBaseChangeOnwer", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (ownerHealth > 0)
        {
            renFlag.material.SetTexture("_MainTex", team_1_flag);
            if (prevHealth == 0)
            {
                ShowNotification(str_taking_control, str_losing_control);
            }

            if (ownerHealth >= 95)
            {
                ownerTeamID = 1;

                go_Team_1.SetActive(true);

                flightEnv.BroadcastMessage("OnBaseChangeOnwer", SendMessageOptions.DontRequireReceiver);
            }
        }

        // This has to run after all the comparisons above, or the milestone and zero-crossing
        // tests would compare the value with itself.
        prevHealth = ownerHealth;

        // Children get the rounded size of the value as text, for example -42.6 becomes "43".
        BroadcastMessage("SetOwnerHealth", Mathf.Round(Mathf.Abs(ownerHealth)).ToString(), SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// side_1 is the text for team 1 players and side_2 is the text for team 2. Nothing is shown
    /// unless refSpawnLocation is set.
    /// </summary>
    void ShowNotification(string side_1, string side_2)
    {
        if (Global.playerSide == 1)
        {
            if (refSpawnLocation)
            {
                flightEnv.SendMessageUpwards("showText", side_1 + refSpawnLocation.locationName);
            }
        }
        else if (Global.playerSide == 2)
        {
            if (refSpawnLocation)
            {
                flightEnv.SendMessageUpwards("showText", side_2 + refSpawnLocation.locationName);
            }
        }
    }

    /// <summary>
    /// This runs on the master. The clamp keeps the value in [-100, 100]. Other clients receive the
    /// absolute value, not the change, so they end up matching the master.
    /// </summary>
    [PunRPC]
    void RPC_OwnerHealth_Change(float captureSpd)
    {
        ownerHealth = Mathf.Clamp(ownerHealth + captureSpd, -100, 100);

        OccupyCheck();

        photonView.RPC("RPC_OwnerHealth_Update", PhotonTargets.Others, ownerHealth);
    }

    /// <summary>
    /// The master answers only the sender, with the active team first and then the value. If
    /// go_Team_1 is inactive, team 2 is reported.
    /// </summary>
    [PunRPC]
    void RPC_Request_OwnerHealth_Update(PhotonMessageInfo info)
    {
        if (go_Team_1.activeSelf)
        {
            photonView.RPC("RPC_Active_Team", info.sender, 1);
        }
        else
        {
            photonView.RPC("RPC_Active_Team", info.sender, 2);
        }

        photonView.RPC("RPC_OwnerHealth_Update", info.sender, ownerHealth);
    }

    [PunRPC]
    void RPC_OwnerHealth_Update(float _ownerHealth)
    {
        ownerHealth = _ownerHealth;

        OccupyCheck();

        BroadcastMessage("OnBaseChangeOnwer", SendMessageOptions.DontRequireReceiver);
    }

    [PunRPC]
    void RPC_Active_Team(int team_id)
    {
        // Both objects are turned off first so that at most one is active. An id other than 1 or 2
        // leaves both off.
        go_Team_1.SetActive(false);
        go_Team_2.SetActive(false);
        if (team_id == 1)
        {
            go_Team_1.SetActive(true);
        }
        else if (team_id == 2)
        {
            go_Team_2.SetActive(true);
        }
    }
}
