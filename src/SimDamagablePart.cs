/*
 * Tracks a unit's health and turns damage into destruction, effects and kill scoring. Hits arrive
 * as a Vector2 of amount and attacker side, through the Damage message, from collisions, or from
 * TotalDamage. Damage forwards each hit as RealDamage, which filters by spawn grace, side and
 * armor class before subtracting health. A quarter-second SlowUpdate poll sees health at or below
 * zero and runs the destruction sequence, whose Explode step calls CrashReport. CrashReport acts
 * at most once: it credits the attacker recorded by SetLastDamageByPlayer and their assistants,
 * and adds to the Photon room's victory points.
 */
using UnityEngine;
using System.Collections;
public class SimDamagablePart : MonoBehaviour
{
    public GameObject flightEnv;
    /// <summary>
    /// Health as a rounded whole percent of health_total, refreshed only by GetHealthPercent; it
    /// turns negative once health drops below zero.
    /// </summary>
    public float health_percent;
    public float prev_health_percent;
    public GlobalPilotProfile.UnitType unitType = GlobalPilotProfile.UnitType.GND;
    public float mySide = 1;
    public float health_total = 100f;
    public float health = 100f;
    public bool autoDestroy = false;
    public bool willDamageWhenCrash = true;
    public bool isDestroyed = false;
    public GameObject Explosion_prefab;
    public GameObject Flame_prefab;
    public GameObject Ruined_prefab;
    public bool sendDestroyMessageUpward = false;
    public bool endMissionWhenDestroyed = false;
    /// <summary>
    /// Stays false for the spawn grace period set in Start; while false, collisions and RealDamage
    /// are ignored.
    /// </summary>
    public bool damageActive = false;
    bool isPilotEjected = false;
    /// <summary>
    /// The attacker CrashReport credits; friendly hits clear it, and so does a finished crash
    /// report.
    /// </summary>
    PhotonPlayer lastDamageByPlayer = null;
    public string lastDamageByPlayerName = "";
    public float lastDamageTime;
    //Syncing
    public GameObject damagableSync;

    /// <summary>
    /// When true, SlowUpdate skips the destruction sequence entirely.
    /// </summary>
    public bool DamageModelV2 = false;
    bool isCrashReported = false;
    RoomManagerNET roomMan;
    /// <summary>
    /// Relative collision speeds above which a hit deals damage: 20 for generic terrain, 150 for
    /// paved surfaces or this part's own wheel colliders, 50 for grass.
    /// </summary>
    float terrainImpactSpeed = 20f;
    float runwayImpactSpeed = 150f;
    float grassImpactSpeed = 50f;
    bool isExplode = false;
    bool isReportedDeath = false;
    /// <summary>
    /// Distinct enemy attackers since the last repair or report; CrashReport sends an assist report
    /// for each one except the killer.
    /// </summary>
    ArrayList lastDamageByPlayers = new ArrayList();
    public int lastDamageBySide = -1;
    /// <summary>
    /// Health is reset before the percent is taken. The SetSide broadcast also reaches this
    /// component's own SetSide, which schedules a second broadcast two seconds later.
    /// </summary>
    void Start()
    {
        flightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");
        health = health_total;
        prev_health_percent = GetHealthPercent();
        Invoke("DamageActive", Global.spawnGraceDamageTime);
        BroadcastMessage("SetSide", (int)mySide, SendMessageOptions.DontRequireReceiver);
        InvokeRepeating("SlowUpdate", .25f, .25f);
        // A GND unit named Tank becomes Tank_gnd.
        this.name = this.name + "_" + unitType.ToString().ToLower();
    }

    void DamageActive()
    {
        damageActive = true;
    }

    void SlowUpdate()
    {
        if (health <= 0 && isDestroyed == false && willDamageWhenCrash && DamageModelV2 == false)
        {
            isDestroyed = true;
            health = 0;

            // Removing the collider first stops further collision damage and water checks on this
            // object.
            if (gameObject.GetComponent<Collider>())
            {
                Destroy(gameObject.GetComponent<Collider>());
            }

            // Explode spawns the effects and runs CrashReport before any Destroyed receiver
            // removes the object. Unity applies Destroy at the end of the frame, so the messages
            // below still go out.
            Explode();


            BroadcastMessage("Destroyed", SendMessageOptions.DontRequireReceiver);

            if (sendDestroyMessageUpward)
            {
                SendMessageUpwards("SimDamageDestroyed", gameObject, SendMessageOptions.DontRequireReceiver);
                BroadcastMessage("SimDamageDestroyed", gameObject, SendMessageOptions.DontRequireReceiver);
            }

            if (endMissionWhenDestroyed)
            {
                SendMessageUpwards("MissionEnded", gameObject, SendMessageOptions.DontRequireReceiver);
            }

            if (gameObject.tag == "Player")
            {
                ReportDeath();
            }

            // A networked object is removed for all clients only when this client is master; on
            // any other client, or without a PhotonView, it is destroyed locally.
            if (autoDestroy)
            {
                PhotonView pv = gameObject.GetComponent<PhotonView>();
                if (pv != null && PhotonNetwork.isMasterClient)
                {
                    PhotonNetwork.Destroy(gameObject);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Each contact point is handled in turn, and every qualifying contact sends its own Damage.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (!damageActive) { return; }
        foreach (ContactPoint contact in collision.contacts)
        {
            GameObject otherGameObject = contact.otherCollider.gameObject;
            GameObject myGameObject = contact.thisCollider.gameObject;

            int otherLayer = otherGameObject.layer;
            Debug.Log(gameObject.name + " Collided with " + otherGameObject.name);
            // Layers 13, 15 and 0 count only when the network setting allows collisions; the other
            // listed layers always count.
            bool allowCollisions = false;
            if (GlobalNetwork.isAllowCollisions)
            {
                if (otherLayer == 13 || otherLayer == 15 || otherLayer == 0)
                {
                    allowCollisions = true;
                }
            }

            if (otherLayer == 8 || otherLayer == 27 || otherLayer == 28
                || otherLayer == 29 || otherLayer == 30 || otherLayer == 31 || allowCollisions)
            {
                System.Type twheelcollider = contact.otherCollider.GetType();
                // These returns leave the whole method, so the remaining contacts, including their
                // water check, are skipped.
                if (twheelcollider.ToString() == "UnityEngine.WheelCollider")
                {
                    return;
                }

                if (gameObject.tag == "PavedSurface")
                {
                    return;
                }


                // A contact on this part's own wheel collider uses the runway limit, whatever it
                // hits; otherwise the other object's tag picks the limit.
                float impactSpeed = 0f;
                System.Type myCollider = myGameObject.GetComponent<Collider>().GetType();
                if (myCollider.ToString() == "UnityEngine.WheelCollider")
                {
                    impactSpeed = runwayImpactSpeed;
                }
                else
                {
                    if (otherGameObject.tag == "GrassSurface")
                    {
                        impactSpeed = grassImpactSpeed;
                    }
                    else if (otherGameObject.tag == "PavedSurface")
                    {
                        impactSpeed = runwayImpactSpeed;
                    }
                    else
                    {
                        impactSpeed = terrainImpactSpeed;
                    }
                }

                float colSpeed = collision.relativeVelocity.magnitude;
                // Above 25 units per second, children are told to break away even when the hit is
                // below the damage threshold.
                if (colSpeed > 25)
                {
                    myGameObject.BroadcastMessage("BreakAway", false, SendMessageOptions.DontRequireReceiver);
                }

                if (colSpeed > impactSpeed)
                {
                    Debug.Log("Collide speed max : " + impactSpeed);
                    Debug.Log("My collide speed  : " + collision.relativeVelocity.magnitude);

                    Debug.Log(gameObject.name + "," + myGameObject.name + ": Exploded, collided with: " + otherGameObject.gameObject.name);

                    // Damage scales with this unit's own total health and is capped at 5000:
                    // health_total 100 at speed 30 gives 100 × 30 × 0.02 = 60, while 5000 at speed
                    // 60 would give 6000 and is capped.
                    float _damage = 0;
                    _damage = Mathf.Min(health_total * colSpeed * 0.02f, 5000f);
                    if (otherGameObject.tag != "PavedSurface")
                    {
                        otherGameObject.BroadcastMessage("Damage", new Vector2(_damage, Global.playerSide), SendMessageOptions.DontRequireReceiver);
                        if (otherGameObject.transform.parent != null)
                        {
                            otherGameObject.transform.parent.gameObject.SendMessageUpwards("Damage", new Vector2(_damage, Global.playerSide), SendMessageOptions.DontRequireReceiver);
                        }
                    }

                    // Self-damage uses side 0, so it passes the side checks unless this unit is on
                    // side 0 with friendly fire off, and it must still clear the armor threshold.
                    BroadcastMessage("Damage", new Vector2(_damage, 0), SendMessageOptions.DontRequireReceiver);
                }

            }
            CheckWaterCrash(otherLayer);
        }
    }

    /// <summary>
    /// Only layer 4 takes this path. It repeats SlowUpdate's death, destroy and mission-end
    /// notices, but leaves health, isDestroyed and CrashReport untouched; StruckWater is sent
    /// without DontRequireReceiver, so Unity logs an error when nothing handles it.
    /// </summary>
    void CheckWaterCrash(int layer)
    {
        if (layer == 4)
        {
            if (gameObject.tag == "Player")
            {
                ReportDeath();
            }
            BroadcastMessage("StruckWater");
            SendMessageUpwards("StruckWater");
            if (sendDestroyMessageUpward)
            {
                SendMessageUpwards("SimDamageDestroyed", gameObject, SendMessageOptions.DontRequireReceiver);
                BroadcastMessage("SimDamageDestroyed", gameObject, SendMessageOptions.DontRequireReceiver);
            }

            if (endMissionWhenDestroyed)
            {
                SendMessageUpwards("MissionEnded", gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void SetSide(int _myside)
    {
        mySide = _myside;
        Invoke("SlowStart", 2f);
    }

    void SlowStart()
    {
        BroadcastMessage("SetSide", (int)mySide, SendMessageOptions.DontRequireReceiver);
        // The broadcast reaches this part's own SetSide too, which would re-arm it every 2 s.
        CancelInvoke("SlowStart");
    }
    //Synching Health
    void RequestSyncConnnect(GameObject source)
    {
        // Hands the sync object this GameObject through SetSyncHealth.
        damagableSync = source;
        source.BroadcastMessage("SetSyncHealth", gameObject, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Does nothing once Explode has run; otherwise it clears the assist list and restores health
    /// to health_total.
    /// </summary>
    void RePair()
    {
        if (isExplode == true)
        {
            return;
        }
        lastDamageByPlayers.Clear();
        health = health_total;
        prev_health_percent = GetHealthPercent();

    }

    /// <summary>
    /// Health 37.4 of 100 gives 37; health -20 of 100 gives -20.
    /// </summary>
    public float GetHealthPercent()
    {
        health_percent = Mathf.Round(health / health_total * 100);
        return health_percent;
    }

    /// <summary>
    /// Sends the full health_total as side-0 damage through the normal Damage path, so spawn grace,
    /// side and armor checks still apply.
    /// </summary>
    void TotalDamage()
    {
        BroadcastMessage("Damage", new Vector2(health_total, 0));
    }

    void DamagePlayerOnly(Vector2 vDamage)
    {
        BroadcastMessage("Damage", vDamage);
    }

    /// <summary>
    /// Entry point for hits: x is the amount, y the attacker's side. The broadcast reaches every
    /// RealDamage receiver on this object and its children.
    /// </summary>
    void Damage(Vector2 vDamage)
    {
        if (damageActive)
        {
            BroadcastMessage("RealDamage", vDamage);
        }
    }


    /// <summary>
    /// Armor is all-or-nothing: a hit below the class limit is dropped, not reduced. AMOR2 ignores
    /// 150 but takes all of 250; NAVAL shares AMOR3's 400; any type not listed accepts every hit.
    /// </summary>
    public static bool AmorDamageCheck(float damage, GlobalPilotProfile.UnitType unitType)
    {
        switch (unitType)
        {
            case GlobalPilotProfile.UnitType.AMOR0:
                if (damage < 50)
                {
                    return false;
                }
                break;
            case GlobalPilotProfile.UnitType.AMOR1:
                if (damage < 100)
                {
                    return false;
                }
                break;
            case GlobalPilotProfile.UnitType.AMOR2:
                if (damage < 200)
                {
                    return false;
                }
                break;
            case GlobalPilotProfile.UnitType.NAVAL:
            case GlobalPilotProfile.UnitType.AMOR3:
                if (damage < 400)
                {
                    return false;
                }
                break;
            case GlobalPilotProfile.UnitType.AMOR4:
                if (damage < 600)
                {
                    return false;
                }
                break;
            case GlobalPilotProfile.UnitType.BUILDING:
                if (damage < 800)
                {
                    return false;
                }
                break;
            default: break;
        }
        return true;
    }

    /// <summary>
    /// Checks run in order: spawn grace, the player no-damage setting, side -1, friendly fire when
    /// disallowed, then armor. Only a hit that passes all of them records its side and lowers
    /// health.
    /// </summary>
    void RealDamage(Vector2 vDamage)
    {
        if (!damageActive) { return; }
        if (GlobalNetwork.isNoDamage && gameObject.tag == "Player") { return; }
        float _dealingDamage = vDamage.x;
        float fireSide = vDamage.y;
        if (fireSide == -1) { return; }

        // A friendly hit also wipes the recorded attacker, so a later crash is not credited to
        // whoever hit before it.
        if (!GlobalNetwork.isAllowFriendlyFires)
        {
            if (fireSide == mySide)
            {
                lastDamageByPlayer = null;
                lastDamageBySide = -1;
                return;
            }
        }
        if (!AmorDamageCheck(_dealingDamage, unitType))
        {
            return;
        }
        lastDamageBySide = (int)fireSide;
        if (gameObject.tag == "Player")
        {
            // Shake strength is the hit as a percent of total health: 25 damage on 200 gives 12.5.
            float hitReact = _dealingDamage / health_total * 100;
            Debug.Log("Player took damage: " + hitReact + " .From side: " + lastDamageBySide);
            if (!isPilotEjected)
            {
                Camera.main.BroadcastMessage("ShakeCamera", hitReact, SendMessageOptions.DontRequireReceiver);
            }
        }

        health -= _dealingDamage;
        GetHealthPercent();
        BroadcastMessage("HealthUpdate", health_percent, SendMessageOptions.DontRequireReceiver);
        if (damagableSync)
        {
            damagableSync.BroadcastMessage("SyncHealth", gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
    /// <summary>
    /// Ejection settles crash credit at once, and the flag stops ReportDeath from counting a death
    /// and RealDamage from shaking the camera.
    /// </summary>
    void PilotEjected()
    {
        isPilotEjected = true;
        CrashReport();
    }

    /// <summary>
    /// The assist list only takes enemy players, each once by IndexOf. lastDamageTime starts the
    /// 45-second credit window.
    /// </summary>
    void SetLastDamageByPlayer(PhotonPlayer _lastDamageByPlayer)
    {
        lastDamageByPlayer = _lastDamageByPlayer;
        // The attacker's side is read from their Photon custom property "mySide", which
        // GameManagerNET.OnJoinedRoom sets when the player joins the room.
        lastDamageBySide = (int)lastDamageByPlayer.CustomProperties["mySide"];
        Debug.Log("Player took damage from side: " + lastDamageBySide);

        if (lastDamageBySide != mySide && lastDamageByPlayers.IndexOf(_lastDamageByPlayer) == -1)
        {
            lastDamageByPlayers.Add(_lastDamageByPlayer);
        }

        lastDamageTime = Time.time;
        lastDamageByPlayerName = lastDamageByPlayer.NickName;
    }

    /// <summary>
    /// Reached from Explode, PilotEjected and OnDestroy; isCrashReported lets only the first call
    /// count. Player units log their aircraft name even when nobody is credited.
    /// </summary>
    void CrashReport()
    {
        Debug.Log("Crash Report 1: " + lastDamageByPlayerName);

        if (!isCrashReported)
        {
            isCrashReported = true;
            if (gameObject.tag == "Player")
            {
                GlobalGameSession.player_destroyed_item_names += Global.PlayerAircraftName + ",";
            }

            // Credit needs a known attacker who hit within the last 45 seconds; their side is read
            // again at report time.
            if (lastDamageByPlayer != null && Time.time - lastDamageTime <= 45f)
            {
                lastDamageBySide = (int)lastDamageByPlayer.CustomProperties["mySide"];
                Debug.Log("Crash Report 2: " + lastDamageBySide + " .My side: " + mySide);
                if (lastDamageBySide != mySide)
                {

                    // The report flag is already set, so returning here means no later call
                    // credits this destruction.
                    if (flightEnv == null)//root error
                    {
                        return;
                    }
                    for (int i = 0; i < lastDamageByPlayers.Count; i++)
                    {
                        //ASSIST_kill_report
                        if (lastDamageByPlayers[i] != (object)lastDamageByPlayer)
                        {
                            flightEnv.BroadcastMessage("ASSIST_kill_report", lastDamageByPlayers[i], SendMessageOptions.RequireReceiver);
                        }
                    }
                    Debug.Log("Crash Report 3: " + unitType.ToString());
                    // Points by type: BOMBER1 4, BOMBER2 5, BOMBER3 6, BOMBER4 8, AIR 4, GND and
                    // AMOR0 to AMOR4 1, NAVAL 5, BUILDING 3; other types score nothing.
                    switch (unitType)
                    {
                        case GlobalPilotProfile.UnitType.BOMBER1:
                            ReportKillToReferee(4);
                            flightEnv.BroadcastMessage("BOMBER_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
                            break;

                        case GlobalPilotProfile.UnitType.BOMBER2:
                            ReportKillToReferee(5);
                            flightEnv.BroadcastMessage("BOMBER_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
                            break;

                        case GlobalPilotProfile.UnitType.BOMBER3:
                            ReportKillToReferee(6);
                            flightEnv.BroadcastMessage("BOMBER_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
                            break;

                        case GlobalPilotProfile.UnitType.BOMBER4:
                            ReportKillToReferee(8);
                            flightEnv.BroadcastMessage("BOMBER_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
                            break;

                        case GlobalPilotProfile.UnitType.AIR:
                            ReportKillToReferee(4);
                            flightEnv.BroadcastMessage("AIR_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
                            break;

                        case GlobalPilotProfile.UnitType.GND:

                        case GlobalPilotProfile.UnitType.AMOR0:

                        case GlobalPilotProfile.UnitType.AMOR1:

                        case GlobalPilotProfile.UnitType.AMOR2:

                        case GlobalPilotProfile.UnitType.AMOR3:

                        case GlobalPilotProfile.UnitType.AMOR4:
                            ReportKillToReferee(1);
                            flightEnv.BroadcastMessage("GND_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
                            break;

                        case GlobalPilotProfile.UnitType.NAVAL:
                            ReportKillToReferee(5);
                            flightEnv.BroadcastMessage("NAV_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
                            break;

                        case GlobalPilotProfile.UnitType.BUILDING:
                            ReportKillToReferee(3);
                            flightEnv.BroadcastMessage("BUILDING_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
                            break;

                        default:
                            break;
                    }
                }//lastDamageBySide != mySide
                else if (lastDamageBySide == mySide && lastDamageByPlayer != PhotonNetwork.player)
                {
                    // A teammate other than the local player got the last hit.
                    Debug.Log("Report friendly kill 1");
                    flightEnv.BroadcastMessage("FRIENDLY_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
                }
                else if (lastDamageBySide == mySide && lastDamageByPlayer == PhotonNetwork.player && gameObject.tag != "Player")
                {
                    // The local player destroyed a non-player unit of its own side, so the
                    // opposing side gets an extra kill: a side-1 loss raises
                    // side2_kill_count_extra.
                    if (mySide == 1)
                    {
                        RefereeManager.side2_kill_count_extra++;
                    }
                    else if (mySide == 2)
                    {
                        RefereeManager.side1_kill_count_extra++;
                    }
                    Debug.Log("Report friendly kill 2");
                }
                else if (gameObject.tag == "Player")
                {
                    Debug.Log("Don't know why Im dead");
                }
                else
                {
                    Debug.Log("Unsolve case");
                }

                lastDamageByPlayer = null;
                lastDamageByPlayers.Clear();

                Debug.Log("Crash Report 5");
            }//lastDamageByPlayer != null && Time.time - lastDamageTime <= 45F
            else if (gameObject != null && gameObject.tag == "Player")
            {
                Debug.Log("Crash Report 6");
            }
        }
    }

    
    /// <summary>
    /// Offline, the credit goes to the local score and the room manager. Online, it is also added
    /// to the opposing side's victory points in the room's custom properties.
    /// </summary>
    void ReportKillToReferee(int credit)
    {
        if (PhotonNetwork.offlineMode)
        {
            GlobalGameSession.my_score += credit;
        }
        if (roomMan == null)
        {
            roomMan = flightEnv.GetComponent<RoomManagerNET>();
        }
        roomMan.Score_Report(lastDamageByPlayer, credit);

        if (PhotonNetwork.offlineMode)
        {
            return;
        }
        ExitGames.Client.Photon.Hashtable Props = new ExitGames.Client.Photon.Hashtable();
        Props = PhotonNetwork.room.CustomProperties;

        int currentPoint = 0;
        string property_key = string.Empty;
        // A side-2 unit killed for 5 credit raises side_1_victory_point from 7 to 12; a missing
        // key starts from 0.
        if (mySide == 1)//Kill report
        {
            property_key = "side_2_victory_point";
        }
        else if (mySide == 2)//Kill report
        {
            property_key = "side_1_victory_point";
        }

        if (Props.ContainsKey(property_key))
        {
            currentPoint = (int)Props[property_key];
        }

        currentPoint += credit;

        Props[property_key] = currentPoint;
        // Sent with no expected values and no web forwarding.
        PhotonNetwork.room.SetCustomProperties(Props, null, false);
    }

    /// <summary>
    /// Runs once, from SlowUpdate or from the Explode broadcasts of SimDamageExplode and
    /// SimHeliDamage. Each prefab follows this object's parent, except for BUILDING and GND units,
    /// where it stays at the scene root; only the ruin keeps this rotation.
    /// </summary>
    void Explode()
    {
        if (!isExplode)
        {
            isExplode = true;
            if (Explosion_prefab)
            {
                GameObject go = (GameObject)Instantiate(Explosion_prefab, transform.position, Quaternion.identity);
                go.transform.parent = transform.parent;
                if (unitType == GlobalPilotProfile.UnitType.BUILDING || unitType == GlobalPilotProfile.UnitType.GND)
                {
                    go.transform.parent = null;
                }
            }
            if (Flame_prefab)
            {
                GameObject go = (GameObject)Instantiate(Flame_prefab, transform.position, Quaternion.identity);
                go.transform.parent = transform.parent;
                if (unitType == GlobalPilotProfile.UnitType.BUILDING || unitType == GlobalPilotProfile.UnitType.GND)
                {
                    go.transform.parent = null;
                }
            }
            if (Ruined_prefab)
            {
                GameObject go = (GameObject)Instantiate(Ruined_prefab, transform.position, transform.rotation);
                go.transform.parent = transform.parent;
                if (unitType == GlobalPilotProfile.UnitType.BUILDING || unitType == GlobalPilotProfile.UnitType.GND)
                {
                    go.transform.parent = null;
                }
            }
            CrashReport();
        }
    }

    /// <summary>
    /// Covers removal without an explosion; CrashReport's flag prevents a second report.
    /// </summary>
    void OnDestroy()
    {
        if (gameObject != null && flightEnv != null)
        {
            if (gameObject.tag == "Player")
            {
                flightEnv.BroadcastMessage("PlayerDestroyed", SendMessageOptions.DontRequireReceiver);
            }
        }
        CrashReport();
    }

    /// <summary>
    /// Counts and saves at most one death per unit, and none after an ejection.
    /// </summary>
    void ReportDeath()
    {
        if (!isPilotEjected && !isReportedDeath)
        {
            isReportedDeath = true;
            GlobalGameSession.my_Death++;
            GlobalGameSession.save();
        }
    }
}
