using UnityEngine;

public class GameManagerNET : MonoBehaviour {
	
	RoomInfo[] roomList;	
	
	public void Start () {
	}
	
	//------------------------- NETWORK -----------------------------
	
	//----- connection events -----
	
	public void GameConnect(){
	}
	
	public void GameDisconnect(){
	}
	
	/// <summary>
	/// Asks this object and its children to spawn again.
	/// </summary>
	public void RestartGameNow(){
		BroadcastMessage("RequestToSpawn");
	}

	/// <summary>
	/// Forwards room list updates as RefreshRoomList, whose handler here is empty.
	/// </summary>
	public void OnReceivedRoomListUpdate(){
		BroadcastMessage("RefreshRoomList");
	}
	
	void RefreshRoomList(){
	}
	
	public void JoinRoom(int roomID){
	}
	
	public void CreateNewRoom(){
	}
	
	public void OnJoinedRoom()
	{
		GameObject.FindGameObjectWithTag("FlightEnvironment").BroadcastMessage("PhotonNetworkJoinedRoom", SendMessageOptions.DontRequireReceiver);
		// Kill credit and the room's side counts read the player's side from this property.
		PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() {{"mySide", Global.playerSide}});
	}
}
