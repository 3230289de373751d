using UnityEngine;

/// <summary>
/// One row of the room list; a tap asks the room panel above it to join that room.
/// </summary>
public class RoomItemController : MonoBehaviour {

	public RoomInfo myRoom;

	public void RoomItem_Click ()
	{
		SendMessageUpwards ("JoinSpecificRoom", myRoom.Name);
	}
}
