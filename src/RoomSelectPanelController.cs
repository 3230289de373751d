/*
 * Lobby panel for Photon rooms that lists open rooms, joins a preset or random public room, or
 * creates a room from the size and privacy toggles. Room names join four fields with '~': Photon
 * time, creator name, a private marker and a passcode, and listing and matchmaking split names to
 * read fields 1 to 3. The custom properties "1" and "2" hold per-side values, and each is compared
 * with half a room's capacity to decide whether the player's side (Global.playerSide) has space.
 * Message-box results come back through the MsgBox... callbacks, and JoiningGameRoom swaps to the
 * loading panel before each join.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class RoomSelectPanelController : MonoBehaviour
{
	/// <summary>
	/// Set from the invite toggle in Start, which shows and turns on that toggle only when the
	/// player has a unit ID.
	/// </summary>
	public static bool isInviteMember;

	public GameObject flightEnvironment;

	public Toggle toggleSmallRoom;
	public Toggle toggleMediumRoom;
	public Toggle toggleLargeRoom;
	public Toggle toggleVeryLargeRoom;
	public Toggle togglePrivateRoom;
	public Toggle toggleInviteMember;
	public Text textPasscode;

	public GameObject roomListPanel;
	public GameObject roomItemPrefab;
	public GameObject uiLoadingPanel;

	public Text txtCreateRoomButtonText;

	/// <summary>
	/// Separates the four fields of the room name built in btnProceed_OnClick.
	/// </summary>
	public static char roomNameSeparator = '~';
	/// <summary>
	/// When not empty, the next RefreshRoomList joins this room instead of listing rooms, then
	/// clears the value.
	/// </summary>
	public static string presetRoomName = string.Empty;

	RoomInfo[] roomList;
	string msg = "Warning! Larger game room could be very laggy and slow for low-end devices.";
	/// <summary>
	/// Fourth room-name field; when it is empty, listing and matchmaking treat the room as public.
	/// </summary>
	public string password = string.Empty;
	/// <summary>
	/// Third room-name field: "(Private)" while the private toggle is on, otherwise empty.
	/// </summary>
	public string passwordRequired = string.Empty;

	/// <summary>
	/// Both counts are rebuilt on each refresh: open public rooms with free slots, and the subset
	/// where the player's side is under half capacity.
	/// </summary>
	int possible_room_to_join = 0;
	int public_open_room_count = 0;

	/// <summary>
	/// Set by the size toggles to 8, 10, 12 or 16, and keeps its previous value if none is on.
	/// </summary>
	public int maxPlayerCount = 0;

	// Use this for initialization
	void Start () {
		if (MilitaryUnitManager.myUnitID == string.Empty)
		{
			toggleInviteMember.gameObject.SetActive(false);
			toggleInviteMember.isOn = false;
		}
		else
		{
			toggleInviteMember.gameObject.SetActive(true);
			toggleInviteMember.isOn = true;
		}
		isInviteMember = toggleInviteMember.isOn;
	}

	/// <summary>
	/// Builds one item per open room, labelled for example "#0 - By [pilot]  - (1 Allies vs 0 Axis
	/// ) - 1 of 8 max (Private)" from name fields 1 and 2 and properties "1" and "2". It then sets
	/// the create button's text from the join counts.
	/// </summary>
	void RefreshRoomList()
	{
		if (presetRoomName != string.Empty) 
		{
			uiLoadingPanel.SetActive(true);
			JoinSpecificRoom(presetRoomName);
			presetRoomName = string.Empty;
			return;
		}
		
		uiLoadingPanel.SetActive(false);

		// Destroy is deferred to the end of the frame, so childCount and the indices stay stable
		// while this loop runs.
		for (int i = 0; i < roomListPanel.transform.childCount; i++)
		{
			Destroy(roomListPanel.transform.GetChild(i).gameObject);
		}
		
		possible_room_to_join = 0;
		public_open_room_count = 0;

		roomList = PhotonNetwork.GetRoomList ();
		for(int i = 0; i < roomList.Length; i++)
		{
			if (roomList[i].open)
			{
				GameObject tmp = Instantiate(roomItemPrefab);
				tmp.transform.SetParent(roomListPanel.transform);
				tmp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				tmp.transform.localPosition = Vector3.zero;
				tmp.transform.localRotation = Quaternion.identity;

				string[] temp = roomList[i].name.Split(roomNameSeparator);
				Hashtable roomProperties = roomList[i].CustomProperties;

				// Rooms made by CreateRoom carry both keys as ints, which this unboxing cast
				// requires.
				int side2_kill = (int) roomProperties["2"];
				int side1_kill = (int) roomProperties["1"];

				if (temp.Length > 1)
				{
					string tmpStr = "#"+ i.ToString() +" - By [" +  temp[1] + "]  - " + "(" + side1_kill + " Allies vs " + side2_kill + " Axis ) - " 
						+ roomList[i].playerCount.ToString() + " of " + roomList[i].maxPlayers.ToString() + " max " + temp[2];
					tmp.GetComponentInChildren<Text>().text = tmpStr;
					tmp.GetComponent<RoomItemController>().myRoom = roomList[i];
					tmp.SetActive(true);
				}
				else
				{
					tmp.SetActive(false);
				}

				// An empty fourth name field means no passcode, so only such public rooms count
				// toward random joining.
				if (temp[3].Length <= 0)
				{
					if (roomList[i].PlayerCount < roomList[i].MaxPlayers)
					{
						public_open_room_count++;
						if (Global.playerSide == 1)
						{
							// For example, in an 8-player room this side has space while its value
							// is below 4.
							if (side1_kill < (roomList[i].MaxPlayers/2))
							{
								possible_room_to_join++;
							}
						}
						else if (Global.playerSide == 2)
						{
							if (side2_kill < (roomList[i].MaxPlayers/2))
							{
								possible_room_to_join++;
							}
						}
					}
				}
			}
		}
		Debug.Log ("************************************************** " + IAP_Subs_Manager.currentSubLevel);
		Debug.Log ("************************************************** " + MilitaryUnitManager.myUnitRoleId);
		Debug.Log ("************************************************** " + possible_room_to_join);
		// Random joining is offered only to unsubscribed players with no unit role or the
		// "members" role, matching the test in btnProceed_OnClick.
		if (IAP_Subs_Manager.currentSubLevel == IAP_Subs_Manager.SubLevel.None) 
		{
			if(possible_room_to_join > 0 && (MilitaryUnitManager.myUnitRoleId == string.Empty || MilitaryUnitManager.myUnitRoleId == "members"))
			{
				txtCreateRoomButtonText.text = "Join Random Room\nCreate Private Room";
			}
			else
			{
				txtCreateRoomButtonText.text = "Create New Room";
			}
		}
		else
		{
			txtCreateRoomButtonText.text = "Create New Room";
		}
	}

	/// <summary>
	/// Joins the named room if it is open. Otherwise it removes the room's event and invite
	/// records, then falls back to the last open room in the list, or shows an error box and clears
	/// presetRoomName.
	/// </summary>
	void JoinSpecificRoom(string roomName) 
	{
		int lastOpenedRoom = -1;
		roomList = PhotonNetwork.GetRoomList();
		for (int i = 0; i < roomList.Length; i++)
		{
			if (roomList[i].open) 
			{
				if (roomList[i].Name == roomName)
				{
					JoiningGameRoom();
					PhotonNetwork.JoinRoom(roomName);
					return;
				} 
				else 
				{
					lastOpenedRoom = i;
				}
			}
		}
		new GameEventCreatorScript().GameEventDataRemove(roomName);
		new UnitGameInvitationCreate().UnitGameInviteRemove(roomName);
		if (roomList.Length > 0 && lastOpenedRoom >= 0) 
		{
			JoiningGameRoom();
			PhotonNetwork.JoinRoom(roomList[lastOpenedRoom].Name);
		} 
		else 
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "The room that you were joining is no longer exist!");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject, SendMessageOptions.DontRequireReceiver);
			presetRoomName = string.Empty;
		}
	}

	/// <summary>
	/// Handles OK on the error box from JoinSpecificRoom, which passed this gameObject as the
	/// receiver; it saves the session and has the GameManager treat it as a Photon disconnect.
	/// </summary>
	void MsgBoxOKButton_clicked()
	{
		GlobalGameSession.displaySummaryPanel = false;
		GlobalGameSession.save();

		GameManager gameManager = FindObjectOfType<GameManager>();
		gameManager.BroadcastMessage("OnDisconnectedFromPhoton");
	}

	/// <summary>
	/// Called right before each PhotonNetwork.JoinRoom so that the loading panel covers the join.
	/// </summary>
	public void JoiningGameRoom()
	{

		uiLoadingPanel.SetActive(true);
		gameObject.SetActive(false);

	}

	/// <summary>
	/// Toggle handlers for the two large sizes; both show the same lag warning from msg.
	/// </summary>
	public void notifyRoomSizeLag_Large()
	{
		if (toggleLargeRoom.isOn)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, msg);
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
		}
	}
	
	public void notifyRoomSizeLag_VeryLarge()
	{
		if (toggleVeryLargeRoom.isOn)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, msg);
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
		}
	}

	/// <summary>
	/// Private rooms and subscribers go straight to creating a room. Unit-less or "members" players
	/// first join the first open public room with free slots and space on their side. If none
	/// qualifies, or the player holds another role, it falls through to creating a room.
	/// </summary>
	public void btnProceed_OnClick()
	{
		if (togglePrivateRoom.isOn) 
		{
			Debug.Log ("************** PRIVATE ROOM");

		}
		else if (IAP_Subs_Manager.currentSubLevel != IAP_Subs_Manager.SubLevel.None)
		{
			Debug.Log ("************** SUBSCRIBED PLAYER");

		}
		else if (MilitaryUnitManager.myUnitRoleId == string.Empty || MilitaryUnitManager.myUnitRoleId == "members")
		{
			Debug.Log ("************** PUBLIC ROOM");

			roomList = PhotonNetwork.GetRoomList();
			for (int i = 0; i < roomList.Length; i++)
			{
				
				if (roomList[i].open)
				{
					string[] temp = roomList[i].name.Split(roomNameSeparator);
					if (temp[3].Length > 0)
					{	
						continue;
					}
					if (roomList[i].PlayerCount < roomList[i].MaxPlayers)
					{
						Hashtable roomProperties = roomList[i].CustomProperties;
						
						int side2_kill = (int) roomProperties["2"];
						int side1_kill = (int) roomProperties["1"];
						
						if (Global.playerSide == 1)
						{
							if (side1_kill < (roomList[i].MaxPlayers/2))
							{
								JoiningGameRoom();
								PhotonNetwork.JoinRoom(roomList[i].Name);
								return;
							}
						}
						else if (Global.playerSide == 2)
						{
							if (side2_kill < (roomList[i].MaxPlayers/2))
							{
								JoiningGameRoom();
								PhotonNetwork.JoinRoom(roomList[i].Name);
								return;
							}
						}
					}
				}
			}
		}

		GlobalGameSession.save();

		// Audio stays paused from here until buttonExitGameplay unpauses it.
		AudioListener.pause = true;
		
		
		if (toggleSmallRoom.isOn)
		{
			maxPlayerCount = 8;
		}
		else if (toggleMediumRoom.isOn)
		{
			maxPlayerCount = 10;
		}
		else if (toggleLargeRoom.isOn)
		{
			maxPlayerCount = 12;
		}
		else if (toggleVeryLargeRoom.isOn)
		{
			maxPlayerCount = 16;
		}
		
		// For example "1234.5~pilot~(Private)~482913" for a private room; a public room with no
		// passcode ends in two separators.
		string newRoomName = string.Empty;
		newRoomName += PhotonNetwork.time.ToString() + roomNameSeparator + PhotonNetwork.playerName + roomNameSeparator + passwordRequired + roomNameSeparator + password;
		CreateRoom(togglePrivateRoom.isOn,
		           maxPlayerCount, 
		           newRoomName,
		           true);
	}
	
	/// <summary>
	/// Creates an open Photon room whose lobby-visible properties start with both side values at 0;
	/// RefreshRoomList and btnProceed_OnClick read "1" and "2" from these.
	/// </summary>
	public void CreateRoom(bool privateRoom, int maxPlayerCount, string roomName, bool isVisible)
	{
		GlobalGameSession.isPrivateRoom = privateRoom;
		Debug.Log("Create Room in survival mode: " + roomName + " | Max player count: " + maxPlayerCount);
		Hashtable _customRoomProperties = new Hashtable() {{"1", 0}, {"2", 0}, {"map_desc", string.Empty}, {"room_desc", string.Empty}, 
			{"joiner_team_id", 0}, {"joiner_loadout_id", 0}, {"joiner_misc_upgrade", 0}, {"joiner_engine_upgrade", 0}, 
			{"joiner_equipment", string.Empty}, {"joiner_type", string.Empty}};
		string[] _customPropsForLobby = {"1", "2", "map_desc", "room_desc", "joiner_team_id", "joiner_loadout_id", "joiner_misc_upgrade", "joiner_equipment", "joiner_type", "joiner_engine_upgrade"};
		
		RoomOptions ro = new RoomOptions();
		ro.IsOpen = true;
		ro.IsVisible = isVisible;
		// MaxPlayers is a byte; the toggle values of 8 to 16 fit in it.
		ro.MaxPlayers = (byte) maxPlayerCount;
		ro.CustomRoomProperties = _customRoomProperties;
		ro.CustomRoomPropertiesForLobby = _customPropsForLobby;
		ro.PublishUserId = true;
		PhotonNetwork.CreateRoom(roomName, ro, null);
	}

	/// <summary>
	/// Turning private on sets the name marker and opens an input box limited to six integer
	/// digits, and its result arrives in MsgBoxOKInputButton_clicked.
	/// </summary>
	public void OnPrivateToggleSelected()
	{
		if (togglePrivateRoom.isOn)
		{
			passwordRequired = "(Private)";
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Create Room Passcode. Only players with passcode could join this room.");
			SendMessageUpwards(MessageBoxCaller.MessageBoxInputLimit, 6);
			SendMessageUpwards(MessageBoxCaller.MessageBoxInputContentType, UnityEngine.UI.InputField.ContentType.IntegerNumber);
			SendMessageUpwards(MessageBoxCaller.MessageBoxInput, gameObject);
		}
		else
		{
			passwordRequired = string.Empty;
		}
	}

	public void MsgBoxOKInputButton_clicked(string input)
	{
		password = input;
		textPasscode.text = "Passcode: " + password;
	}

	/// <summary>
	/// Cancelling the passcode box still leaves a passcode set, the fixed default.
	/// </summary>
	public void MsgBoxCancelButton_clicked()
	{
		MsgBoxOKInputButton_clicked ("123456");
	}
	/// <summary>
	/// Restores normal time scale, audio and camera movement, saves the session without the summary
	/// panel, then tells the flight environment to stop the game.
	/// </summary>
	public void buttonExitGameplay()
	{
		Time.timeScale = 1f;
		AudioListener.pause = false;
		DisableCameraMovement.disableCameraMovement = false;
		
		GlobalGameSession.displaySummaryPanel = false;
		GlobalGameSession.save();

		flightEnvironment.BroadcastMessage("GameStop");
	}
	
}
