/*
 * Relays networked events for one player object to the local GameObject that stands for it. Each
 * [PunRPC] method re-reads playerManager.player and does nothing if that object is missing or
 * destroyed. Otherwise it forwards the event by BroadcastMessage to every component on the player
 * and its children, mostly under a message name of its own and with the same argument. The
 * targeting RPCs first turn a sender-supplied owner name into a scene Transform through
 * FindTarget. Two handlers also drop calls that did not come from the owner of this PhotonView,
 * and the shared player field is overwritten at the start of every handler, so it never carries a
 * value from one call to the next.
 */
using UnityEngine;

public class PlayerMessageManagerNET : Photon.MonoBehaviour 
{

    /// <summary>
    /// Source of the player object for every handler. It must be assigned before any RPC for this
    /// view is delivered, because each handler dereferences it without a check.
    /// </summary>
    public PlayerManagerNET playerManager;
    /// <summary>
    /// Last player object fetched from playerManager. Each handler overwrites it before use, so its
    /// value only matters within a single call.
    /// </summary>
    private GameObject player;

    /// <summary>
    /// PUN fills the trailing PhotonMessageInfo from the incoming message; senders do not pass it
    /// as an argument.
    /// </summary>
    [PunRPC]
    private void RPC_Destroyed( PhotonMessageInfo info ) 
    {
        // Only the client that owns this PhotonView can trigger the broadcast. For example, with
        // owner ID 2, a call from sender ID 4 fails this test and is dropped.
        if (info.sender.ID == photonView.owner.ID)
        {
            player = playerManager.player;

            // The Unity Object bool test is false both for null and for a destroyed object, so an
            // RPC arriving after the player was removed is ignored.
            if (player)
            {
                // DontRequireReceiver lets the broadcast pass silently when nothing on the player
                // or its children has a Destroyed method.
                player.BroadcastMessage("Destroyed", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Same owner-only rule as RPC_Destroyed: only a call from the owning client reaches the
    /// player.
    /// </summary>
    [PunRPC]
    private void RPC_StruckWater(PhotonMessageInfo info)
    {
        if (info.sender.ID == photonView.owner.ID)
        {
            player = playerManager.player;

            if (player)
            {
                player.BroadcastMessage("StruckWater", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// weaponIndex is forwarded unchanged. Unlike the two handlers above, there is no sender check,
    /// so a call from any client is relayed.
    /// </summary>
    [PunRPC]
    private void RPC_SelectWeapon(int weaponIndex, PhotonMessageInfo info) 
    {


        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("SetWeapon", weaponIndex, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_JettisonWeapon() 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("JettisonNow", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// The distance is passed through as given, with no range check at this level.
    /// </summary>
    [PunRPC]
    private void RPC_SetGunConvergence(float dist)
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("_SetGunConvergence", dist, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_FireWeapon(int weaponIndex)
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("FireWeapon", weaponIndex, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_StopWeapon(int weaponIndex) 
    {
        player = playerManager.player;

        if (player) 
        {
            player.BroadcastMessage("StopWeapon", weaponIndex, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_FireWeaponCannon( PhotonMessageInfo info ) 
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("FireWeaponCannon", SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_StopWeaponCannon( PhotonMessageInfo info ) 
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("StopWeaponCannon", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// targetOwnerName is resolved through FindTarget, so it must contain a '~'. If no Transform
    /// matches, nothing is broadcast and no SetSemiActiveTarget message reaches the player.
    /// </summary>
    [PunRPC]
    private void RPC_SetSemiActiveTarget(string targetOwnerName, PhotonMessageInfo info) 
    {

        player = playerManager.player;

        if (player)
        {
            Transform targetTransform = FindTarget(targetOwnerName);

            if (targetTransform)
            {
                // Receivers get the resolved Transform, not the name string.
                player.BroadcastMessage("SetSemiActiveTarget", targetTransform, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Resolves the target the same way as RPC_SetSemiActiveTarget and likewise sends nothing when
    /// the name does not resolve.
    /// </summary>
    [PunRPC]
    private void RPC_SetHeatSeekTarget(string targetOwnerName, PhotonMessageInfo info)
    {

        player = playerManager.player;

        if (player)
        {
            Transform targetTransform = FindTarget(targetOwnerName);

            if (targetTransform)
            {
                player.BroadcastMessage("SetHeatSeekTarget", targetTransform, SendMessageOptions.DontRequireReceiver);
            }
        }
    }


    [PunRPC]
    private void RPC_ClearHeatSeekTarget(PhotonMessageInfo info) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("ClearHeatSeekTarget", SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_ClearSemiActiveTarget(PhotonMessageInfo info) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("ClearSemiActiveTarget", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Two broadcasts in sequence, ReLoad and then SetObserverMode. BroadcastMessage runs its
    /// receivers synchronously, so every ReLoad handler has finished before SetObserverMode is
    /// delivered.
    /// </summary>
    [PunRPC]
    private void RPC_Reload(PhotonMessageInfo info) 
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("ReLoad", SendMessageOptions.DontRequireReceiver);
            player.BroadcastMessage("SetObserverMode", SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_Repair(PhotonMessageInfo info) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("RePair", SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_LandingGearUp(PhotonMessageInfo info) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("LandingGearUp", SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_LandingGearDown(PhotonMessageInfo info) 
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("LandingGearDown", SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_SendAirbrakeDeploy() 
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("deployAirbrake", SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_SendAirbrakeRetract() 
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("retractAirbrake", SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_AfterburnON() 
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("AfterburnON", SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_AfterburnOFF() 
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("AfterburnOFF", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// animationSpeed is passed straight through to RemoteHookUp; the hook-down handler below does
    /// the same with RemoteHookDown.
    /// </summary>
    [PunRPC]
    private void RPC_HookUp(float animationSpeed)
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("RemoteHookUp", animationSpeed, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_HookDown(float animationSpeed)
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("RemoteHookDown", animationSpeed, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_CanopyOpen() 
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("OpenCanopy", SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_CanopyClose()
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("CloseCanopy", SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_UpdatePilotHeadRotation( Vector2 headRotation ) {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("UpdatePilotHeadRotation", headRotation, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_SendGunTurretRotation(Vector2 turretRotation) {


        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("ReceiveGunTurretRotation", turretRotation, SendMessageOptions.DontRequireReceiver);

        }
    }

    /// <summary>
    /// partName is forwarded as a plain string; no lookup of the part happens here.
    /// </summary>
    [PunRPC]
    private void RPC_PlaneDamageSync( string partName ) {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("PlaneDamageSync", partName, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Same pattern as RPC_Reload: the loadout ID is applied first, and SetObserverMode follows
    /// once those handlers have returned.
    /// </summary>
    [PunRPC]
    private void RPC_SetLoadoutConfig( int loadoutConfigID )
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("UpdateLoadOutConfig", loadoutConfigID, SendMessageOptions.DontRequireReceiver);
            player.BroadcastMessage("SetObserverMode", SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_SetSkinIndex(int index)
    {
        player = playerManager.player;

        if (player)
        {
            // Logs the index on every call, before the two broadcasts.
            Debug.Log("*******************" + index);
            player.BroadcastMessage("UpdateSkinIndex", index, SendMessageOptions.DontRequireReceiver);
            player.BroadcastMessage("SetObserverMode", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Sent without DontRequireReceiver, so Unity logs an error if nothing under the player handles
    /// EjectNow. The same holds for every broadcast in this class that omits the option.
    /// </summary>
    [PunRPC]
    private void RPC_PilotEjectNow() 
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("EjectNow");
        }
    }



    [PunRPC]
    private void RPC_PlayerCollectPassenger(string passengerName) 
    {
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("RequestCollectPassenger", passengerName);
        }
    }

    /// <summary>
    /// messageInfo.sender, the client that sent this RPC, is handed to receivers as the argument so
    /// they know which client asked for the release.
    /// </summary>
    [PunRPC]
    private void RPC_PlayerReleasePassengers(PhotonMessageInfo messageInfo) 
    {
        player = playerManager.player;


        if (player)
        {
            player.BroadcastMessage("RequestReleasePassengers", messageInfo.sender);
        }
    }

    [PunRPC]
    private void RPC_EngineFireSmokeEffects( string engineName ) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("REMOTE_EngineFireSmokeEffects", engineName);
        }
    }

    /// <summary>
    /// One RPC reaches the player as two broadcasts: the part name first, then the health value.
    /// The value message carries no name of its own, so the pair must stay in this order. Time.time
    /// is logged on each call.
    /// </summary>
    [PunRPC]
    private void RPC_UpdatePartialHealthPercent( string partName, float partHealth ) 
    {

        player = playerManager.player;

        if (player)
        {
            Debug.Log(Time.time);

            player.BroadcastMessage("PartialDamage_SetName", partName);
            player.BroadcastMessage("REMOTE_PartialHealth", partHealth, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_BreakAway( string partName ) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("REMOTE_BreakAway", partName, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_ExecuteFireEffect( string partName ) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("REMOTE_ExecuteFireEffect", partName, SendMessageOptions.DontRequireReceiver);
        }
    }


    [PunRPC]
    private void RPC_ApplyDamageTexture1( string partName ) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("REMOTE_ApplyDamageTexture1", partName, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_ApplyDamageTexture2( string partName ) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("REMOTE_ApplyDamageTexture2", partName, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_ApplyDamageTexture3( string partName ) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("REMOTE_ApplyDamageTexture3", partName, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_ApplyDamageTexture4( string partName ) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("REMOTE_ApplyDamageTexture4", partName, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_ControlSurfaceDestroy( string partName ) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("REMOTE_ControlSurfaceDestroy", partName, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_ControlSurfaceDestroyNoSmoke( string partName ) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("REMOTE_ControlSurfaceDestroyNoSmoke", partName, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_RepairEngine( string engineName ) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("REMOTE_RepairEngine", engineName);
        }
    }

    [PunRPC]
    private void RPC_ApplyFlapsSetting(float flaps) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("REMOTE_ApplyFlapsSetting", flaps, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_Explode_REMOTE() 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("Explode", SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_ExecutePropDamage_REMOTE() 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("ExecutePropDamage", SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    private void RPC_InitialStateSync(PhotonMessageInfo info) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("InitialStateSync", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// vDamage is forwarded as a single Vector2. Without DontRequireReceiver, a player with no
    /// Damage receiver makes Unity log an error.
    /// </summary>
    [PunRPC]
    private void RPC_Damage( Vector2 vDamage, PhotonMessageInfo info) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("Damage", vDamage);
        }

    }

    /// <summary>
    /// Same two-step pairing as RPC_UpdatePartialHealthPercent: PartialDamage_SetName first, then
    /// REMOTE_PartialDamage with the damage vector. The part name is also logged.
    /// </summary>
    [PunRPC]
    private void RPC_PartialDamage( string partName, Vector2 vDamage, PhotonMessageInfo info ) 
    {
        player = playerManager.player;

        if (player)
        {
            Debug.Log(partName);
            player.BroadcastMessage("PartialDamage_SetName", partName);
            player.BroadcastMessage("REMOTE_PartialDamage", vDamage);
        }
    }

    [PunRPC]
    private void RPC_EngineDamage(string engineName, PhotonMessageInfo info) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("REMOTE_EngineDamage", engineName);
        }
    }

    /// <summary>
    /// The PhotonPlayer argument is passed on exactly as PUN deserialized it.
    /// </summary>
    [PunRPC]
    private void RPC_SetLastDamageByPlayer(PhotonPlayer _lastDamageByPlayer) 
    {

        player = playerManager.player;


        if (player)
        {
            player.BroadcastMessage("SetLastDamageByPlayer", _lastDamageByPlayer);
        }
    }

    /// <summary>
    /// relPos is forwarded as is. The three RWR handlers differ only in the message name they
    /// broadcast.
    /// </summary>
    [PunRPC]
    private void RPC_RWR_Vector_LOCK(Vector3 relPos) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("RWR_Vector_LOCK", relPos);
        }
    }

    [PunRPC]
    private void RPC_RWR_Vector_LAUNCH(Vector3 relPos) 
    {
        Debug.Log("hallow----------------------------");
        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("RWR_Vector_LAUNCH", relPos);
        }
    }

    [PunRPC]
    private void RPC_RWR_Vector_SEARCH(Vector3 relPos) 
    {

        player = playerManager.player;

        if (player)
        {
            player.BroadcastMessage("RWR_Vector_SEARCH", relPos);
        }
    }

    /// <summary>
    /// Resolves an owner name to a Transform among the active scene objects. The argument must
    /// contain at least one '~', or the index below throws. The key is the text after the first
    /// '~', up to the next '~' or the end. For example, "Blue~Falcon" gives "Falcon", which matches
    /// a Transform named "Jet~Falcon" but equally one named "Jet~Falcon2". Returns null if nothing
    /// matches.
    /// </summary>
    private Transform FindTarget(string targetOwnerName) 
    {

        string[] nameParse = targetOwnerName.Split('~');
        string targetName = nameParse[1];
        // FindObjectsOfType returns only active objects and searches the whole scene on every
        // call. When several names match, the winner depends on the order Unity returns them in.
        Object[] transforms = FindObjectsOfType(typeof(Transform));

        foreach (Object o in transforms)
        {
            Transform t = (Transform)o;

            // Contains rather than equality, so the key only has to follow some '~' somewhere in
            // the name.
            if (t.name.Contains("~" + targetName))
            {
                return t;
            }
        }

        // No match; both targeting handlers treat null as "send nothing".
        return null;

    }
}
