/*
 * Tracks base ownership for a match and drives the score UI and the end of the battle. Awake hides
 * the scene's template bases. On the master client, Start spawns a networked copy of each one.
 * SlowUpdate runs every 3 seconds: it finds the spawned BaseManagement objects, moves them to
 * their templates' places and replaces all_bases with them. It then averages positive ownerHealth
 * as side 1 and negative ownerHealth as side 2, shows both, and reports a win or a loss once one
 * side holds everything. QuitGame follows 5 seconds after the first report.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseCaptureReferee : MonoBehaviour
{	
	public string objectiveText;
	public BaseManagement[]	all_bases;
	
	public float autoZoomFactor = 1.0f;
	public int maxZoomIn = 500;
	public float captureSpeed = 1;
	public bool combineRefereeMode;
	
	/// <summary>
	/// Base internal use example.
	/// </summary>
	public BaseManagement[] new_bases;
	
	private float side_1_percent = 100;
	private float side_2_percent = 100;
	
	private Text text_blue;
	private Text text_red;
	
	private Slider slide_blue;
	private Slider slide_red;
	
	private RefereeManager refMan;
	
	private MapCameraController mapCamController;
	private MapPanelController mapPanelController;
	
	private bool	isBattleConcluded;
	
	void Awake()
	{
		// Copies the inspector value into a static on BaseManagement, so all bases share one
		// capture speed.
		BaseManagement.captureSpeed = this.captureSpeed;
		
		// Turn off all bases
		foreach(BaseManagement bmg in all_bases)
			bmg.gameObject.SetActive(false);
	}
	
	void Start ()
	{
		MapPanelController.Clear();
		
		// Only the master client spawns the bases, each with its template's name, position and
		// rotation; every client finds the copies later in SlowUpdate.
		if(PhotonNetwork.isMasterClient)
		{
			for(int i=0; i < all_bases.Length; i++)
			{					
				GameObject go = PhotonNetwork.InstantiateSceneObject(all_bases[i].name, 
					all_bases[i].transform.position, 
					all_bases[i].transform.rotation, 0, null);
				
				// Changing the parent keeps the world pose, so the template's local position and
				// angles are copied again to match it inside that parent.
				go.transform.parent = all_bases[i].transform.parent;
				go.transform.localPosition = all_bases[i].transform.localPosition;
				go.transform.localEulerAngles = all_bases[i].transform.localEulerAngles;
				
				// local scale now is working.. ???
				go.transform.localScale = new Vector3(1,1,1);
				
				go.SetActive(true);
			}			
		}
		
		refMan = FindObjectOfType<RefereeManager>();	
		mapPanelController = refMan.mapPanelController;
		
		if(combineRefereeMode)
		{
		}
		else
		{
			// Outside combine mode, the texts and sliders come from RefereeManager and start full,
			// at 100% and 1.0.
			text_blue = refMan.blueKillCount;
			text_red = refMan.redKillCount;
			slide_blue = refMan.blueSlider;
			slide_red = refMan.redSlider;
			
			text_red.text = text_blue.text = "100%";
			slide_blue.value = slide_red.value = 1.0f;
		
			Destroy(refMan);
		}
		
		// SlowStart...
		Invoke("SlowStart", 15);
		
		// SlowUpdate...
        InvokeRepeating("SlowUpdate", 3, 3);		
	}
	
	void SlowStart()
	{
		SendMessageUpwards("showText", objectiveText);
		MapPanelController.strMapObjective = objectiveText;
	}
	
	void SlowUpdate()
	{
		if(mapCamController == null)
		{
			mapCamController = FindObjectOfType<MapCameraController>();
			if(mapCamController)
			{
				mapCamController.mapUIController.maxZoomIn = this.maxZoomIn;
				mapCamController.autoZoomFactor = this.autoZoomFactor;
			}
		}
		
		// An empty new_bases means the copies are not found yet; the search repeats each
		// SlowUpdate until at least one exists, and from then on this block is skipped.
		if(new_bases.Length == 0)
		{
			new_bases = FindObjectsOfType<BaseManagement>();			
			
			if(new_bases.Length == 0)
				return;
			
			// modify each new bases objects... to be inside referee system..
			// especially the transform.parent maintenance
			foreach(BaseManagement new_bm in new_bases)
			{
				foreach(BaseManagement all_bm in all_bases)
				{
					// Matching is by name containment; for example, a copy named BaseA(Clone)
					// matches the template BaseA.
					if(new_bm.name.Contains(all_bm.name))
					{
						new_bm.transform.parent = all_bm.transform.parent;
						new_bm.transform.localPosition = all_bm.transform.localPosition;
						new_bm.transform.localEulerAngles = all_bm.transform.localEulerAngles;
						
						// this function is different for combine referee mode!
						new_bm.BroadcastMessage("CollectChildren", SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			// From here on all_bases holds the spawned copies, so counts and health come from
			// them.
			all_bases = new_bases;
		}	

		// A positive ownerHealth counts for side 1 and a negative one, by its size, for side 2;
		// zero counts for neither.
		float live = 0;
		float died = 0;
		foreach(BaseManagement bmg in all_bases)
		{	
			if(bmg.ownerHealth > 0)
				live += bmg.ownerHealth;
				
			if(bmg.ownerHealth < 0)
				died += Mathf.Abs(bmg.ownerHealth);
		}
		
		// Each sum is averaged over all bases and clamped to 0–100; for example, bases at 100, 100
		// and -50 give side 1 200/3 ≈ 66.7 and side 2 50/3 ≈ 16.7.
		side_1_percent = Mathf.Clamp(live/all_bases.Length, 0, 100);
		side_2_percent = Mathf.Clamp(died/all_bases.Length, 0, 100);
		
		// The player's own side is always shown on the blue widgets: side 1 when playerSide is 1,
		// side 2 otherwise.
		if(Global.playerSide == 1)
		{		
			if(combineRefereeMode)
			{				
			}
			else
			{
				slide_blue.value = side_1_percent/100.0f;
				text_blue.text = Mathf.RoundToInt(side_1_percent) + "%";
				slide_red.value = side_2_percent/100.0f;
				text_red.text = Mathf.RoundToInt(side_2_percent) + "%";
			}
			
			// The battle ends only when the clamped averages sit exactly at 0 and 100; any value
			// in between keeps it running.
			if (side_1_percent == 0 && side_2_percent == 100)
			{					
				ReportLost();
			}
			
			if (side_2_percent == 0 && side_1_percent == 100)
			{
				ReportVictory();
			}
		}
		else
		{
			if(combineRefereeMode)
			{
			}
			else
			{	
				slide_blue.value = side_2_percent/100.0f;
				text_blue.text = Mathf.RoundToInt(side_2_percent) + "%";
				
				slide_red.value = side_1_percent/100.0f;
				text_red.text = Mathf.RoundToInt(side_1_percent) + "%";
			}
			
			// Same test with the sides swapped, since here the player is on side 2.
			if (side_2_percent == 0 && side_1_percent == 100)
			{	
				ReportLost();
			}
			
			if (side_1_percent == 0 && side_2_percent == 100)
			{
				ReportVictory();
			}
		}
		
        // On Easy, the master client closes and hides the room once either side passes 75%, which
        // keeps new players from joining.
        if(PhotonNetwork.isMasterClient && GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Easy)
        {
            if (side_1_percent > 75 || side_2_percent > 75)
            {
                PhotonNetwork.room.open = false;
                PhotonNetwork.room.visible = false;
            }
        }//EocIfMaster
	}
	
	void ReportVictory()
	{			
		// extra condition for RefereeManager when other side never showed up and we receive a "victory"
		refMan.noVictoryWhenOtherSideQuit = true;
		
		// Either report sets isBattleConcluded, so only the first outcome is announced and
		// QuitGame is scheduled once, even though SlowUpdate keeps running both checks.
		if(isBattleConcluded)
			return;
		
		isBattleConcluded = true;
		// Records the win for the session; ReportLost leaves this value unchanged.
		GlobalGameSession.my_victories = 1;
		
		SendMessageUpwards("showText", GlobalLanguage.get_String(GlobalLanguage.KeyPharses.VICTORY_TO_OUR_TEAM));
		
		Invoke ("QuitGame", 5);		
	}
	
	void ReportLost()
	{	
		if(isBattleConcluded)
			return;

		isBattleConcluded = true;
		
		SendMessageUpwards("showText", GlobalLanguage.get_String(GlobalLanguage.KeyPharses.BATTLE_LOST));
		
		Invoke("QuitGame", 5);		
	}
	
	void QuitGame()
	{
		// Sets the summary flag and saves the session before GameStop is sent to this object and
		// its parents.
		GlobalGameSession.displaySummaryPanel = true;
		GlobalGameSession.save();
		
		SendMessageUpwards("GameStop");
	}
	
}
