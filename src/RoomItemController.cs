using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the room list; a tap asks the room panel above it to join that room. A private
/// room, whose name ends with its passcode, is joined only when the player types that passcode.
/// </summary>
public class RoomItemController : MonoBehaviour {

	public RoomInfo myRoom;

	public void RoomItem_Click ()
	{
		if (Passcode ().Length > 0) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Enter the room passcode.");
			SendMessageUpwards (MessageBoxCaller.MessageBoxInputLimit, 6);
			SendMessageUpwards (MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.IntegerNumber);
			SendMessageUpwards (MessageBoxCaller.MessageBoxInput, gameObject);
		} else {
			SendMessageUpwards ("JoinSpecificRoom", myRoom.Name);
		}
	}

	public void MsgBoxOKInputButton_clicked (string input)
	{
		if (input == Passcode ()) {
			SendMessageUpwards ("JoinSpecificRoom", myRoom.Name);
		} else {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Wrong passcode!");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
		}
	}

	string Passcode ()
	{
		return myRoom.Name.Split (RoomSelectPanelController.roomNameSeparator) [3];
	}
}
