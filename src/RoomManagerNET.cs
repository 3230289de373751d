/*
 * Carries room events and local game events across the Photon room. Photon join and leave
 * callbacks post a chat line and rebroadcast the player to child components. The private sender
 * methods, such as the kill reports and the catapult and animation calls, send an RPC through this
 * object's PhotonView when online. In offline mode most of them instead call the matching handler
 * or broadcast the same message locally. The [PunRPC] handlers rebroadcast to children, post to
 * chat, or update and save GlobalGameSession counters, and the kill reports share an integer
 * unitType code that RPC_ReportKillCreditTo switches on.
 */
using UnityEngine;

public class RoomManagerNET : Photon.MonoBehaviour {


    /// <summary>
    /// Chat target for join, leave, crash and eject lines. It must be assigned, since those paths
    /// call AddMessage on it without a null check.
    /// </summary>
    public ChatVik chatBraretia;




    /// <summary>
    /// 
    /// initialization
    /// 
    /// </summary>
    private void Start()
    {
    }



    /// <summary>
    /// PUN calls this on clients already in the room when another player joins. The new
    /// PhotonPlayer is also forwarded to children as PhotonPlayerConnected.
    /// </summary>
    private void OnPhotonPlayerConnected( PhotonPlayer newPlayer ) 
    {
        Debug.Log("OnPhotonPlayerConnected");
        chatBraretia.AddMessage(newPlayer.name +" joined.");
        BroadcastMessage( "PhotonPlayerConnected", newPlayer, SendMessageOptions.DontRequireReceiver );
    }

    /// <summary>
    /// Leave counterpart of the join callback: a chat line, then PhotonPlayerDisconnected to
    /// children.
    /// </summary>
    private void OnPhotonPlayerDisconnected( PhotonPlayer leftPlayer ) 
    {

        Debug.Log("OnPhotonPlayerDisconnected");
        chatBraretia.AddMessage(leftPlayer.name + " left.");
        BroadcastMessage("PhotonPlayerDisconnected", leftPlayer, SendMessageOptions.DontRequireReceiver);
    }

    


    /// <summary>
    /// PhotonTargets.Others means only the other clients run RPC_UnPauseGame, so this client's own
    /// time scale is not changed here. Nothing is sent in offline mode.
    /// </summary>
    private void UnPauseGame() 
    {
        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_UnPauseGame", PhotonTargets.Others);
        }
    }

    private void _CollectChildren() 
    {
        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_CollectChildren", PhotonTargets.Others);
        }
    }

    /// <summary>
    /// Targets All, so the ejecting client also prints its own line, with the local PhotonPlayer as
    /// the argument. In offline mode no line is printed.
    /// </summary>
    private void PlayerEjected() 
    {
        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_PlayerEjected", PhotonTargets.All, PhotonNetwork.player);
        }
    }

    /// <summary>
    /// Sends the local side with the player so each receiver can compare it with its own
    /// Global.playerSide.
    /// </summary>
    private void PlayerParachuteLanded() 
    {

        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_PlayerParachuteLanded", PhotonTargets.All, PhotonNetwork.player, Global.playerSide);
        }
    }

    /// <summary>
    /// The pilot object is destroyed before the report, and Unity finishes the Destroy at the end
    /// of the frame. Offline, RPC_PilotRescued is called directly so the local message still
    /// appears.
    /// </summary>
    private void PilotRescued( GameObject goPilot ) 
    {
        Destroy(goPilot);

        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_PilotRescued", PhotonTargets.All, Global.playerSide);
        }
        else
        {
            RPC_PilotRescued(Global.playerSide);
        }
    }



    /// <summary>
    /// Gated on PhotonNetwork.connected rather than offlineMode. The crash line goes to every
    /// client, this one included.
    /// </summary>
    private void PlayerCrashedReport() 
    {
        if (PhotonNetwork.connected)
        {
            photonView.RPC("RPC_ReportText", PhotonTargets.All, PhotonNetwork.player.name + " crashed!");
        }
    }

    /// <summary>
    /// Addressed to creditToPlayer alone, so only that client runs RPC_Score_Report and adds score
    /// to its own my_score.
    /// </summary>
    public void Score_Report(PhotonPlayer creditToPlayer, int score)
    {
        if (PhotonNetwork.connected)
        {
            photonView.RPC("RPC_Score_Report", creditToPlayer, score);
        }
    }

    /// <summary>
    /// Every kill report sends this client's player as the victim and creditToPlayer as the
    /// credited player; the last number picks the counter, here -1 for a friendly kill. Offline,
    /// the local player is both victim and credit, so it receives the count, and no frag line
    /// appears because the two IDs match.
    /// </summary>
    private void FRIENDLY_kill_report( PhotonPlayer creditToPlayer ) 
    {

        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_ReportKillCreditTo", PhotonTargets.All, PhotonNetwork.player, creditToPlayer, -1);
        }
        else
        {
            RPC_ReportKillCreditTo(PhotonNetwork.player, PhotonNetwork.player, -1);
        }
    }

    /// <summary>
    /// Goes to RPC_ReportKillAssistTo, which counts an assist whatever unitType is.
    /// </summary>
    private void ASSIST_kill_report( PhotonPlayer creditToPlayer ) 
    {

        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_ReportKillAssistTo", PhotonTargets.All, PhotonNetwork.player, creditToPlayer, 1);

        }
        else
        {
            RPC_ReportKillAssistTo(PhotonNetwork.player, PhotonNetwork.player, 1);
        }
    }

    /// <summary>
    /// Code 1, which the handler counts as an air kill. BOMBER_kill_report sends the same code.
    /// </summary>
    private void AIR_kill_report( PhotonPlayer creditToPlayer ) 
    {

        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_ReportKillCreditTo", PhotonTargets.All, PhotonNetwork.player, creditToPlayer, 1);

        }
        else
        {
            RPC_ReportKillCreditTo(PhotonNetwork.player, PhotonNetwork.player, 1);
        }
    }

    private void BOMBER_kill_report( PhotonPlayer creditToPlayer ) 
    {

        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_ReportKillCreditTo", PhotonTargets.All, PhotonNetwork.player, creditToPlayer, 1);

        }
        else
        {
            RPC_ReportKillCreditTo(PhotonNetwork.player, PhotonNetwork.player, 1);
        }
    }


    /// <summary>
    /// Code 2, counted as a ground kill.
    /// </summary>
    private void GND_kill_report( PhotonPlayer creditToPlayer ) {

        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_ReportKillCreditTo", PhotonTargets.All, PhotonNetwork.player, creditToPlayer, 2);
        }
        else
        {
            RPC_ReportKillCreditTo(PhotonNetwork.player, PhotonNetwork.player, 2);
        }
    }

    /// <summary>
    /// Code 3, counted as a naval kill.
    /// </summary>
    private void NAV_kill_report( PhotonPlayer creditToPlayer ) 
    {

        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_ReportKillCreditTo", PhotonTargets.All, PhotonNetwork.player, creditToPlayer, 3);
        }
        else
        {
            RPC_ReportKillCreditTo(PhotonNetwork.player, PhotonNetwork.player, 3);
        }
    }

    /// <summary>
    /// Code 4. The handler adds it to my_Ground_kills with the same text as code 2.
    /// </summary>
    private void BUILDING_kill_report(PhotonPlayer creditToPlayer)
    {

       if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_ReportKillCreditTo", PhotonTargets.All, PhotonNetwork.player, creditToPlayer, 4);
        }
        else
        {
            RPC_ReportKillCreditTo(PhotonNetwork.player, PhotonNetwork.player, 4);
        }
    }

    /// <summary>
    /// Goes to the other clients only and has no offline branch, so this client is not resynced by
    /// the call.
    /// </summary>
    private void SyncWaveNow( float waveTime ) {

        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_SyncWaveNow", PhotonTargets.Others, waveTime);
        }
    }


    /// <summary>
    /// Online, every client including this one runs RPC_CatapultBlastDoor_Raise. Offline, the same
    /// remote message is broadcast directly, so children receive the same call either way; the
    /// lower and sound senders follow this pattern.
    /// </summary>
    private void CatapultBlastDoor_Raise(int cat_id)
    {

        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_CatapultBlastDoor_Raise", PhotonTargets.All, cat_id);
        }
        else 
        {
            BroadcastMessage("remoteCatapultBlastDoor_Raise", cat_id);
        }
    }

    private void CatapultBlastDoor_Lower( int cat_id ) 
    {

        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_CatapultBlastDoor_Lower", PhotonTargets.All, cat_id);
        }
        else
        {
            BroadcastMessage("remoteCatapultBlastDoor_Lower", cat_id);
        }
    }

    private void CatapultLaunchSoundPlay( int cat_id ) 
    {

        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("RPC_CatapultLaunchSoundPlay", PhotonTargets.All, cat_id);
        }
        else
        {
            BroadcastMessage("remoteCatapultLaunchSoundPlay", cat_id);
        }
    }


    /// <summary>
    /// Unlike the other PlayAni senders, returns before either branch when PhotonNetwork is not
    /// connected.
    /// </summary>
    private void PlayAniIdle(int id) 
    {
        if (!PhotonNetwork.connected)
            return;
        if (PhotonNetwork.offlineMode)
        {
            BroadcastMessage("remotePlayAniIdle", id);
        }
        else {
            photonView.RPC("RPC_PlayAniIdle", PhotonTargets.All, id);
        }
    }
    private void PlayAniForward(int id)
    {
        if (PhotonNetwork.offlineMode)
        {
            BroadcastMessage("remotePlayAniForward", id);
        }
        else
        {
            photonView.RPC("RPC_PlayAniForward", PhotonTargets.All, id);
        }
    }
    private void PlayAniStop(int id)
    {
        if (PhotonNetwork.offlineMode)
        {
            BroadcastMessage("remotePlayAniStop", id);
        }
        else
        {
            photonView.RPC("RPC_PlayAniStop", PhotonTargets.All, id);
        }
    }
    private void PlayAniMax(int id)
    {
        if (PhotonNetwork.offlineMode)
        {
            BroadcastMessage("remotePlayAniMax", id);
        }
        else
        {
            photonView.RPC("RPC_PlayAniMax", PhotonTargets.All, id);
        }
    }
    private void PlayAniLaunch(int id)
    {
        if (PhotonNetwork.offlineMode)
        {
            BroadcastMessage("remotePlayAniLaunch", id);
        }
        else
        {
            photonView.RPC("RPC_PlayAniLaunch", PhotonTargets.All, id);
        }
    }

	/// <summary>
	/// Restores normal game speed and unpauses audio on each receiving client.
	/// </summary>
	[PunRPC]
    private void RPC_UnPauseGame() 
    {
        Time.timeScale = 1;
        AudioListener.pause = false;
    }
	[PunRPC]
    private void RPC_CollectChildren() 
    {
        BroadcastMessage("REMOTE_CollectChildren", SendMessageOptions.DontRequireReceiver);
    }

	/// <summary>
	/// Each RPC_PlayAni handler rebroadcasts under the "remote" name that the offline branch of its
	/// sender uses directly.
	/// </summary>
	[PunRPC]
    private void RPC_PlayAniIdle(int id)
    {
        BroadcastMessage("remotePlayAniIdle", id);
    }
	[PunRPC]
    private void RPC_PlayAniForward(int id)
    {
        BroadcastMessage("remotePlayAniForward", id);
    }
	[PunRPC]
    private void RPC_PlayAniStop(int id)
    {
        BroadcastMessage("remotePlayAniStop", id);
    }
	[PunRPC]
    private void RPC_PlayAniMax(int id)
    {
        BroadcastMessage("remotePlayAniMax", id);
    }
	[PunRPC]
    private void RPC_PlayAniLaunch(int id)
    {
        BroadcastMessage("remotePlayAniLaunch", id);
    }


	[PunRPC]
    private void RPC_CatapultBlastDoor_Raise( int cat_id ) 
    {
        BroadcastMessage("remoteCatapultBlastDoor_Raise", cat_id);
    }

	[PunRPC]
    private void RPC_CatapultBlastDoor_Lower( int cat_id ) 
    {
        BroadcastMessage("remoteCatapultBlastDoor_Lower", cat_id);
    }

	[PunRPC]
    private void RPC_CatapultLaunchSoundPlay( int cat_id ) 
    {

        BroadcastMessage("remoteCatapultLaunchSoundPlay", cat_id);
    }

    /// <summary>
    /// Runs only on the client the score was addressed to; the total accumulates with no cap.
    /// </summary>
    [PunRPC]
    private void RPC_Score_Report(int score)
    {
        GlobalGameSession.my_score += score;
    }

	/// <summary>
	/// Hands the wave time to children on each receiving client.
	/// </summary>
	[PunRPC]
    private void RPC_SyncWaveNow( float waveTime ) 
    {
        BroadcastMessage("remoteSyncWaveNow", waveTime);
    }

	[PunRPC]
    private void RPC_ReportText( string text ) 
    {
        chatBraretia.AddMessage(text);
    }

	/// <summary>
	/// Counts an assist only on the client whose local player is creditPlayer, then saves.
	/// </summary>
	[PunRPC]
    private void RPC_ReportKillAssistTo( PhotonPlayer victim_player, PhotonPlayer creditPlayer, int unitType){

        if(creditPlayer != null && creditPlayer.ID == PhotonNetwork.player.ID)
        {
            BroadcastMessage("showText", "Assist kill credit +1                       ");
            GlobalGameSession.my_Assist_kills++;
            GlobalGameSession.save();
        }
    }


	/// <summary>
	/// Runs on every client. Only the credited client updates and saves its counters, and every
	/// client whose victim and credit differ broadcasts a frag line. For example, player 3 is shot
	/// down and reports air credit to player 5: client 5 adds one to my_Air_kills and saves, and
	/// all clients broadcast "name3 fragged by name5".
	/// </summary>
	[PunRPC]
    private void RPC_ReportKillCreditTo( PhotonPlayer victim_player, PhotonPlayer creditPlayer, int unitType ) 
    {
        if (creditPlayer != null && creditPlayer.ID == PhotonNetwork.player.ID) {

            // A code that matches no case, such as 0, changes no counter, but save still runs.
            switch( unitType )
            {
                case -1:
                    BroadcastMessage("showText", "Friendly kill reported!                       ");
                    GlobalGameSession.my_FriendlyKills++;
                    break;

                case 1:
                    BroadcastMessage("showText", "Air target kill credit +1                       ");
                    GlobalGameSession.my_Air_kills++;
                    break;
                case 2:
                    BroadcastMessage("showText", "Ground target kill credit +1                       ");
                    GlobalGameSession.my_Ground_kills++;
                    break;

                case 3:
                    BroadcastMessage("showText", "Naval target kill credit +1                       ");
                    GlobalGameSession.my_Naval_kills++;
                    break;

                case 4:
                    BroadcastMessage("showText", "Ground target kill credit +1                       ");
                    GlobalGameSession.my_Ground_kills++;
                    break;
            }
            GlobalGameSession.save();
        }
        // Skipped when either player is null or when both are the same player, as in the offline
        // reports.
        if (victim_player != null && creditPlayer != null && victim_player.ID != creditPlayer.ID) {
            BroadcastMessage("AddMessage", victim_player.name + " fragged by " + creditPlayer.name);
        }
    }

	/// <summary>
	/// Prints the eject line on each client that receives the RPC.
	/// </summary>
	[PunRPC]
    private void RPC_PlayerEjected( PhotonPlayer player ) 
    {
        chatBraretia.AddMessage(player.name + " ejected!");

    }

	/// <summary>
	/// Only clients on the same side as the landed player show the two lines, which are sent
	/// together as one string array.
	/// </summary>
	[PunRPC]
    private void RPC_PlayerParachuteLanded( PhotonPlayer player, int playerSide ) 
    {

        if (playerSide != Global.playerSide)
            return;
            BroadcastMessage("showTexts", new string[2] { player.name + "'s chute safely landed.", "Request for rescue!" });
    }

	/// <summary>
	/// Same side filter: clients on other sides print nothing.
	/// </summary>
	[PunRPC]
    private void RPC_PilotRescued( int playerSide ) 
    {

        if (playerSide != Global.playerSide)
            return;
        


            BroadcastMessage("showText", "Pilot is rescued!");
    }
}
