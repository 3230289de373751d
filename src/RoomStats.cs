using UnityEngine;

/// <summary>
/// Counts the players of each side in the current room from their "mySide" property; the master
/// publishes the counts as the room properties "1" and "2" that the room list reads.
/// </summary>
public class RoomStats : MonoBehaviour {

	public int side_1_count;
	public int side_2_count;

	void Update ()
	{
		side_1_count = 0;
		side_2_count = 0;
		if (PhotonNetwork.room == null)
			return;
		foreach (PhotonPlayer p in PhotonNetwork.playerList) {
			object side = p.CustomProperties ["mySide"];
			if (side != null && (int)side == 1)
				side_1_count++;
			if (side != null && (int)side == 2)
				side_2_count++;
		}
		ExitGames.Client.Photon.Hashtable props = PhotonNetwork.room.CustomProperties;
		if (PhotonNetwork.isMasterClient && !PhotonNetwork.offlineMode && (!Equals (props ["1"], side_1_count) || !Equals (props ["2"], side_2_count)))
			PhotonNetwork.room.SetCustomProperties (new ExitGames.Client.Photon.Hashtable () {{"1", side_1_count}, {"2", side_2_count}});
	}
}
