using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The unit chat of the My Unit panel: PanelMyUnitManager sends SetChatChannel (the unit's group
/// id) and StartChat. The project has no chat service, so the log shows the channel joined.
/// </summary>
public class UnitChatController : MonoBehaviour {

	public Text chatLog;
	public string channel = string.Empty;

	void SetChatChannel (string channelName) {
		channel = channelName;
	}

	void StartChat () {
		chatLog.text = "[" + channel + "] joined\n";
	}
}
