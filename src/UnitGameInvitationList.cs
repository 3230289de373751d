/*
 * Polls the cloud API for invitations to the player's unit and lists them in a dropdown whose
 * panel is hidden when there are none. Each poll fills two parallel lists, labels and '@'-joined
 * join data, so the dropdown index picks the matching data entry. Joining reads that entry into
 * the room, terrain, mission and side globals and starts gameplay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class UnitGameInvitationList:MonoBehaviour
{
	public GameObject panelInvitation;
	public Dropdown dropInvitation;
	
   private List<string> m_DropOptions;  
	//用來保存房間的UID門牌號碼  
	private List<string> m_RoomData;
	public RectTransform rectFoldedPanel;
	
	private Vector3 savedOriginalPos;
	// Use this for initialization
	void Start () {
		panelInvitation.SetActive(false);
		dropInvitation.ClearOptions ();
	}

	void OnEnable(){	
		// Polls one second after enabling and then every 15 seconds until disabled.
		InvokeRepeating("SlowUpdate", 1.0f, 15.0f);
	}
	
	void SlowUpdate()
	{
		// Without a unit ID there is nothing to ask about, so no request is made.
		if(MilitaryUnitManager.myUnitID != null && MilitaryUnitManager.myUnitID != string.Empty)
		{
			BroadcastMessage("ListInvitation");
		}		
	}
	
	void OnDisable(){
		CancelInvoke ("SlowUpdate");
	}
	
	IEnumerator ListInvitation(){
		WWW www = _ListInvitation(Global.shortGameVersion()+"_"+MilitaryUnitManager.myUnitID+"_"+GlobalGamePlayRegionController.selected_region_code.ToString());
        while (!www.isDone)
        {
            yield return null;
        }
        if (www.error != null)
        {
            Debug.Log(www.error);

            panelInvitation.SetActive(false);
        }
        else
        {
            Debug.Log(www.text);

            if (www.text == string.Empty || www.text == null)
            {
                panelInvitation.SetActive(false);
            }

            else
            {
                m_DropOptions = new List<string>();
                m_RoomData = new List<string>();

                var rooms = www.text.Split('+');

                // The last piece after splitting on '+' is skipped, so the response is expected to
                // end with a '+' after every record.
                for (int i=0; i < (rooms.Length-1); i++)
                {
				var fields = rooms[i].Split('|');
				string UID = fields[0];
				string RoomName = fields[1];
				string unitName = fields[2];
				string AircraftCode = fields[3];
				// Each record must hold at least nine '|'-separated fields, since index 8 is read.
				int member_count = int.Parse(fields[4]);
				string message = fields[6];
				string strModeReal = string.Empty;
				
				int sessionSide = int.Parse(fields[8]);				
				
				// The number in field 4 doubles as the mode: 1 gives the label Historic, 2 gives
				// Realistic, and anything else gives an empty label; the same number is passed to
				// StartGamePlay on join.
				if(member_count == 1)
					{
					strModeReal = "Historic";
					}
					else if(member_count ==2)
					{
					strModeReal = "Realistic";
					}
						
				
				m_DropOptions.Add(strModeReal+" - "+RoomName+"  - by - "+unitName);
				//DATA不公開，保護秘密
					m_RoomData.Add(member_count.ToString()+"@"+UID+"@"+message+"@"+sessionSide);
                }
                
				dropInvitation.ClearOptions ();	
				dropInvitation.AddOptions (m_DropOptions);			
				
				if(dropInvitation .options.Count <= 0)
				{
					panelInvitation.SetActive(false);
				}
				else
				{
				panelInvitation.SetActive(true);
				}
            }
        }
		
	}
	
	public WWW _ListInvitation(string version)
    {
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "UnitGameInvitation/List.php?version=" + version);        
        return new WWW(url);
    }
	
	public void DismissButtonClick()
	{
		RectTransform panelTransform = panelInvitation.GetComponent<RectTransform>();
		savedOriginalPos = panelTransform.position;
		panelTransform.position = new Vector3(rectFoldedPanel.position.x,rectFoldedPanel.position.y,rectFoldedPanel.position.z);
	}
	
	public void RestoreButtonClick()
	{
		// A zero position means no dismiss has happened yet, so restore does nothing until the
		// panel has been folded once.
		if(savedOriginalPos == Vector3.zero)return;
		
		RectTransform panelTransform = panelInvitation.GetComponent<RectTransform>();
		panelTransform.position = new Vector3(savedOriginalPos.x,savedOriginalPos.y,savedOriginalPos.z);
	}
	
	public void JoinButtonClick()
	{
		if( GlobalPilotProfile.profileCallsign.ToLower() == "guest")
			{	
				SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
                SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Please choose a callsign to join a UNIT.");
                SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
				return;
			}
		
			// fld[2] and fld[3] both come from the record's message field, so this lines up only
			// when message holds the terrain and mission names joined by a single '@'; the side
			// then lands in fld[4].
			string[] fld = m_RoomData[dropInvitation.value].Split('@');
			Debug.Log(m_RoomData[dropInvitation.value]);
			int mode = 0;
			mode = int.Parse(fld[0]);
			string roomName = fld[1];
			string messageTerrain = fld[2];
			string messageMission = fld[3];
			int side = int.Parse(fld[4]);
			
			RoomSelectPanelController.presetRoomName =  roomName;
			Global.TerrainPrefabName = messageTerrain;
			Global.SelectedMissionPrefabName = messageMission;
			GlobalGamePlayInterface.playerPrefabName = string.Empty;
			Global.playerSide = side;
			
			FindObjectOfType<GlobalGamePlayInterface>().BroadcastMessage("StartGamePlay",mode);
	}
	
}
