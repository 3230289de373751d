/*
 * Copies the master client's match rules and time of day to a client that joins a room. The
 * resulting GlobalNetwork flags are mirrored into inspector-visible fields. Online, the joiner
 * asks the master for settings, and the master replies only to that player. Non-master joiners
 * also request the time, which sets the sun and moon; SetTargetColor follows a second later.
 * Offline, the local GlobalNetwork values are mirrored directly.
 */
using UnityEngine;

public class GameNetworkSettingSync : Photon.MonoBehaviour
{
	public bool isAllowCollision;
	public bool isAllowFriendlyFires;
	public bool isNoDamage;
	public bool isUnlimitedAmmo;
	public bool isUnlimitedFuel;
	public bool isNoHUD;

	private void PhotonNetworkJoinedRoom ()
	{
		if (!PhotonNetwork.offlineMode) {
			// The master sends this request to itself as well, so its own values make a round trip
			// unchanged.
			photonView.RPC ("RequestNetSettings", PhotonNetwork.masterClient, PhotonNetwork.player);

			if (!PhotonNetwork.isMasterClient) {
				Debug.Log ("Requesting Time Sync");
				photonView.RPC ("RequestTimeSync", PhotonNetwork.masterClient, PhotonNetwork.player);
			}
		} else {
			ShowReply ();
		}
	}


	[PunRPC]
	private void RequestTimeSync (PhotonPlayer requester)
	{
		photonView.RPC ("ReplyTimeSync", requester, GlobalDayNight.timeOfDay_hour, GlobalDayNight.timeOfDay_min);
	}

	[PunRPC]
	private void ReplyTimeSync (float hour, float min)
	{
		Debug.Log ("Reply Time Sync: " + hour + " : " + min);

		// The float time is truncated, so an hour of 13.9 becomes 13.
		this.BroadcastMessage ("SetSunMoonTimeHour", (int)hour);
		this.BroadcastMessage ("SetSunMoonTimeMintue", (int)min);

		// SetTargetColor runs one second after the time is applied.
		this.Invoke ("LateAction", 1f);

	}

	private void LateAction ()
	{
		this.BroadcastMessage ("SetTargetColor");
	}


	[PunRPC]
	private void RequestNetSettings (PhotonPlayer requester)
	{
		// The argument order must match the parameters of ReplyNetSettings.
		photonView.RPC ("ReplyNetSettings", requester, GlobalNetwork.isAllowCollisions, GlobalNetwork.isAllowFriendlyFires, GlobalNetwork.isNoDamage, GlobalNetwork.isUnlimitedAmmo, GlobalNetwork.isUnlimitedFuel, GlobalNetwork.isNoHUD);
	}

	[PunRPC]
	private void ReplyNetSettings (bool allow_collision, bool friendly_fire, bool no_damage, bool limit_ammo, bool limit_fuel, bool no_hud)
	{
		GlobalNetwork.isAllowCollisions = allow_collision;
		GlobalNetwork.isAllowFriendlyFires = friendly_fire;
		GlobalNetwork.isNoDamage = no_damage;
		GlobalNetwork.isUnlimitedAmmo = limit_ammo;
		GlobalNetwork.isUnlimitedFuel = limit_fuel;
		GlobalNetwork.isNoHUD = no_hud;
        
		ShowReply ();
	}


	private void ShowReply ()
	{
		isAllowCollision = GlobalNetwork.isAllowCollisions;
		isAllowFriendlyFires = GlobalNetwork.isAllowFriendlyFires;
		isNoDamage = GlobalNetwork.isNoDamage;
		isUnlimitedAmmo = GlobalNetwork.isUnlimitedAmmo;
		isUnlimitedFuel = GlobalNetwork.isUnlimitedFuel;
		isNoHUD = GlobalNetwork.isNoHUD;
	}
}
