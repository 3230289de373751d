/*
 * Turns the buttons under its object on or off every half second while enabled, using per-item
 * unlock and purchase flags read through VelnodexCloud, and also holds a static item catalog that
 * other code can query by item code. Awake greys the buttons at once, so nothing is clickable
 * before the first check. OnEnable then starts SlowUpdate, which broadcasts ButtonEnabled or
 * ButtonGrayed to this object and its children. The rule for enabling depends on whether the
 * loaded scene name contains "mainui". The catalog is a flat string array of six-field records,
 * read by static getters that find a code and step a fixed offset past it.
 */
using UnityEngine;

public class AircraftLockUnlock : MonoBehaviour {
	
	public enum GameCountry{USA, BRITISH, GERMAN, JAPAN, SOVIET};
	
	public bool isAvailableArcade = true;
	/// <summary>
	/// Read only in SlowUpdate's main-UI branch, where it enables the item without any stored flag;
	/// outside that scene it has no effect.
	/// </summary>
	public bool isAlwaysUnlock = false;
	/// <summary>
	/// Read only in SlowUpdate's branch for scenes without "mainui" in their name; it is the
	/// counterpart there of isAlwaysUnlock.
	/// </summary>
	public bool isFreeUnlock = false;
	
	/// <summary>
	/// Holds the same codes in the same order as StoreAircraft, except for StoreAircraft's AUTO
	/// member. From SOVIET_YAK_9T onward, an enum value's integer is therefore one higher than that
	/// code's index here: SOVIET_YAK_9T is 88 in the enum but index 87 in this array.
	/// </summary>
	public static string[] aircraftList = {
		"JAPAN_A5M", "JAPAN_Ki43", "JAPAN_A6M2", "JAPAN_A6M3", "JAPAN_Ki61", "JAPAN_B5N2",  "US_P35", "US_P40",  "US_P39" ,
		"US_F4F",    "US_F6F3",   "SBD",           "HUDSON",  "P38",        "US_F6F5",  "US_B25", "US_P47B", "US_F4U1", 
		"US_B26",    "UK_SPIT_MK1A", "NAZI_BF_109E", "NAZI_STUKA", "UK_HAMPDEN", "UK_HURRICANE_MK1", "NAZI_BF_109F", "NAZI_BF110", "NAZI_HE111",
		"UK_SPIT_MK2", "UK_SPIT_MK5", "NAZI_BF_109G", "US_AA_20MM_SINGLE", "UK_AA_20MM_SINGLE", "JAP_AA_20MM_SINGLE",
		"GER_AA_20MM_SINGLE", "US_P47D", "UK_HURRICANE_MK2", "JAP_HURRICANE_MK2", "NAZI_FW190_A3", "US_P40B", 
		"UK_P40B", "JAPAN_PREM_A6M2","JAPAN_PREM_KI_43", "US_AA_40MM_DUAL", "UK_AA_40MM_DUAL", "GER_AA_40MM_DUAL", "JAP_AA_40MM_DUAL",
		"JAPAN_G4M1", "JAP_TANK_TYPE_95", "US_TANK_M3_STUART", "US_M4A1_SHERMAN", "JAP_TANK_TYPE_97", "US_M4A2_SHERMAN", 
		"JAPAN_PREM_KI_44", "US_PREM_P40E", "US_PREM_P38", "US_PREM_P47B", "US_PREM_B25",
		"NAZI_PANZER_2", "NAZI_PANZER_35", "NAZI_PANZER_38", "NAZI_PANZER_3E", "NAZI_PANZER_3L",
		"US_F4U1A", "US_P47N", "JAP_PREM_KI_84", "JAP_KI_84", "TYPE3_TANK",
		"US_REWARD_P38", "UK_HUMBER", "UK_CROMWELL", "UK_CHURCHILL", "GER_FLAK_PANZER",
		"US_HT_M16", "UK_HT_M16", "NAZI_FW190_A4", "UK_SPIT5_C", "NAZI_PZ4G",
		"SOVIET_I_16", "SOVIET_YAK_1B", "SOVIET_IL_2", "SVTANK_T70", "SVTANK_BT7",
		"SVTANK_T34_42", "SVTANK_T34_85", "SV_PREM_P40E", "SV_PREM_SPITVC", "SV_PREM_P39", 
		"SOVIET_YAK_9T", "SOVIET_LA5", "SOVIET_LA7", "SOVIET_IL_10", "SOVIET_IL_4",
		"US_SPIT5C", "SV_PREM_P47B", "BF109G6", "BF109G10", "UK_MOSMK4", 
		"UK_MOSMK6", "US_A26C", "US_P51B", "AUS_HURR_MK2", "SV_PREM_HURR", 
		"US_P51C", "US_P51D", "US_B24", "BF109G14", "BF109K4", 
		"ME262A1", "US_B17G"
	};
	
	/// <summary>
	/// SlowUpdate turns members into strings with ToString(), so each member name is both a stored
	/// key and a code for the aircraftDictionary lookups. Renaming a member changes which stored
	/// flags it reads.
	/// </summary>
	public enum StoreAircraft
	{JAPAN_A5M, JAPAN_Ki43, JAPAN_A6M2, JAPAN_A6M3, JAPAN_Ki61, JAPAN_B5N2,  US_P35, US_P40,  US_P39 ,
		US_F4F,    US_F6F3,   SBD,           HUDSON,  P38,        US_F6F5,  US_B25, US_P47B, US_F4U1, 
		US_B26,    UK_SPIT_MK1A, NAZI_BF_109E, NAZI_STUKA, UK_HAMPDEN, UK_HURRICANE_MK1, NAZI_BF_109F, NAZI_BF110, NAZI_HE111,
		UK_SPIT_MK2, UK_SPIT_MK5, NAZI_BF_109G, US_AA_20MM_SINGLE, UK_AA_20MM_SINGLE, JAP_AA_20MM_SINGLE,
		GER_AA_20MM_SINGLE, US_P47D, UK_HURRICANE_MK2, JAP_HURRICANE_MK2, NAZI_FW190_A3, US_P40B, 
		UK_P40B, JAPAN_PREM_A6M2,JAPAN_PREM_KI_43, US_AA_40MM_DUAL, UK_AA_40MM_DUAL, GER_AA_40MM_DUAL, JAP_AA_40MM_DUAL,
		JAPAN_G4M1, JAP_TANK_TYPE_95, US_TANK_M3_STUART, US_M4A1_SHERMAN, JAP_TANK_TYPE_97, US_M4A2_SHERMAN, 
		JAPAN_PREM_KI_44, US_PREM_P40E, US_PREM_P38, US_PREM_P47B, US_PREM_B25,
		NAZI_PANZER_2, NAZI_PANZER_35, NAZI_PANZER_38, NAZI_PANZER_3E, NAZI_PANZER_3L,
		US_F4U1A, US_P47N, JAP_PREM_KI_84, JAP_KI_84, TYPE3_TANK,
		US_REWARD_P38, UK_HUMBER, UK_CROMWELL, UK_CHURCHILL, GER_FLAK_PANZER,
		US_HT_M16, UK_HT_M16, NAZI_FW190_A4, UK_SPIT5_C, NAZI_PZ4G,
		SOVIET_I_16, SOVIET_YAK_1B, SOVIET_IL_2, SVTANK_T70, SVTANK_BT7,
		SVTANK_T34_42, SVTANK_T34_85, SV_PREM_P40E, SV_PREM_SPITVC, SV_PREM_P39, 
		AUTO, SOVIET_YAK_9T, SOVIET_LA5, SOVIET_LA7, SOVIET_IL_10, SOVIET_IL_4,
		US_SPIT5C, SV_PREM_P47B, BF109G6, BF109G10, UK_MOSMK4, 
		UK_MOSMK6, US_A26C, US_P51B, AUS_HURR_MK2, SV_PREM_HURR, 
		US_P51C, US_P51D, US_B24, BF109G14, BF109K4, 
		ME262A1, US_B17G
	};
	
	/// <summary>
	/// Selects this object's item; its member name is the key checked for an unlock flag and, with
	/// "_purchased" appended, for a purchase flag.
	/// </summary>
	public StoreAircraft aircraftSelect;
	
	/// <summary>
	/// When true, the button also needs prevAircraftSelect to pass Is_Item_Purchased. An unlock
	/// flag or isAlwaysUnlock on the previous item does not count.
	/// </summary>
	public bool checkPrevAircraft = false;
	public StoreAircraft prevAircraftSelect;
	
	public bool verifyPurchaseWithPlayfab = false;
	
	void Awake()
	{
		// Greys the buttons as soon as the object loads, because the first SlowUpdate runs only
		// after half a second. DontRequireReceiver keeps the broadcast from logging an error when
		// no receiver exists.
		this.BroadcastMessage("ButtonGrayed", SendMessageOptions.DontRequireReceiver);
	}
	
	void OnEnable () {
		// The first call comes 0.5 s after enabling, then one every 0.5 s.
		InvokeRepeating("SlowUpdate", 0.5f, 0.5f);
	}
	
	void OnDisable()
	{
		// Each OnEnable schedules another repeating call. Cancelling here keeps a disable and
		// re-enable from stacking two SlowUpdate schedules.
		CancelInvoke("SlowUpdate");
	}

	// The receivers of the two broadcasts: every button under this object is made clickable or
	// greyed.
	void ButtonEnabled() { foreach (UnityEngine.UI.Button b in GetComponentsInChildren<UnityEngine.UI.Button>(true)) b.interactable = true; }
	/// <summary>
	/// Passing true includes buttons on inactive children, so a button that becomes visible later
	/// already has the current state.
	/// </summary>
	void ButtonGrayed() { foreach (UnityEngine.UI.Button b in GetComponentsInChildren<UnityEngine.UI.Button>(true)) b.interactable = false; }
	
	/// <summary>
	/// Returns the field one step after the code, which is the player prefab name: "US_P40" gives
	/// "prop_P-40_player". Array.IndexOf returns the first match anywhere in the array, so every
	/// code must be unique and must differ from every other field's text. An unknown code gives
	/// index -1, and the read lands on element 0, "JAPAN_A5M".
	/// </summary>
	public static string GetPlayerPrefabName( string itemCode )
	{
		int index = System.Array.IndexOf(aircraftDictionary, itemCode);
		
		return aircraftDictionary[index + 1];
	}
	
	/// <summary>
	/// Steps five fields past the code to the display prefab path: "US_P40" gives
	/// "Aircrafts/Displays/US/fighter1_2_P40_display_prefab". An unknown code gives -1 + 5 = 4 and
	/// returns element 4, "0".
	/// </summary>
	public static string GetPlayerDisplayPathString( string itemCode )
	{
		int index = System.Array.IndexOf(aircraftDictionary, itemCode);
		
		return aircraftDictionary[index + 5];
	}
	
	/// <summary>
	/// Steps two fields past the code to the display name: "US_P40" gives "P-40 Warhawk". An
	/// unknown code gives -1 + 2 = 1 and returns "prop_A5M_player".
	/// </summary>
	public static string GetPlayerDisplayName(string itemCode)
	{
		int index = System.Array.IndexOf(aircraftDictionary, itemCode);
		
		return aircraftDictionary[index + 2];
	}
	
	/// <summary>
	/// Steps three fields past the code and parses the gold cost: "US_P40" gives 1000. An unknown
	/// code gives -1 + 3 = 2, so int.Parse receives "A5M Claude" and throws a FormatException.
	/// </summary>
	public static int GetItemPrice_Gold( string itemCode )
	{
		int index = System.Array.IndexOf(aircraftDictionary, itemCode);
		
		return int.Parse(aircraftDictionary[index + 3]);
	}

	/// <summary>
	/// Steps four fields past the code and parses the XP cost: "US_P40" gives 5000. An unknown code
	/// gives -1 + 4 = 3 and returns the 0 parsed from element 3.
	/// </summary>
	public static int GetItemPrice_XP( string itemCode )
	{
		int index = System.Array.IndexOf( aircraftDictionary, itemCode );
		
		return int.Parse(aircraftDictionary[index + 4]);
	}
	
	/// <summary>
	/// Broadcasts a state on every call, even when it has not changed, so a button's interactable
	/// flag set elsewhere is overwritten within half a second. In the main-UI scene, an item counts
	/// as available if its own key holds 1, if isAlwaysUnlock is set, or if it is purchased. In
	/// other scenes, only isFreeUnlock or a purchase counts; the plain key is ignored there. HasKey
	/// is checked before GetInt, so a missing key counts as locked rather than being read.
	/// </summary>
	void SlowUpdate()
	{
		// First check whether we are in Main UI or Arcade mode
		if(Application.loadedLevelName.ToLower().Contains("mainui"))
		{
			// Enable the button if the item is unlocked, always unlocked or purchased,
			// and, when required, the previous aircraft has been purchased as well
			if ((VelnodexCloud.HasKey( aircraftSelect.ToString() ) ? (VelnodexCloud.GetInt( aircraftSelect.ToString() ) == 1):false) || ( isAlwaysUnlock ? true: false ) || Is_Item_Purchased( aircraftSelect.ToString() ))
			{					
				// Example: in the main UI, "US_P40" holds 1, checkPrevAircraft is true and
				// prevAircraftSelect is US_P35 with no "US_P35_purchased" key. Outside a debug
				// build, the buttons are greyed even though US_P40 itself is unlocked.
				if(checkPrevAircraft == true)
				{
					if (Is_Item_Purchased( prevAircraftSelect.ToString() ))
					{
						this.BroadcastMessage("ButtonEnabled", SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						this.BroadcastMessage("ButtonGrayed", SendMessageOptions.DontRequireReceiver);
						
					}	
				}
				else
					this.BroadcastMessage("ButtonEnabled", SendMessageOptions.DontRequireReceiver);
			}
			// Otherwise grey out the button
			else
			{
				this.BroadcastMessage("ButtonGrayed", SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			// Enable the button if the item is free or purchased, and, when required,
			// the previous aircraft has been purchased as well
			if ( ( isFreeUnlock ? true: false ) || Is_Item_Purchased( aircraftSelect.ToString() ))
			{					
				// Mirrors the main-UI branch, including the previous-item rule, which again uses
				// only the purchase flag.
				if(checkPrevAircraft == true)
				{
					if (Is_Item_Purchased( prevAircraftSelect.ToString() ))
					{
						this.BroadcastMessage("ButtonEnabled", SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						this.BroadcastMessage("ButtonGrayed", SendMessageOptions.DontRequireReceiver);
						
					}	
				}
				else
					this.BroadcastMessage("ButtonEnabled", SendMessageOptions.DontRequireReceiver);
			}
			// Otherwise grey out the button
			else
			{
				this.BroadcastMessage("ButtonGrayed", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	
	/// <summary>
	/// In the editor and in development builds this returns true for every key. SlowUpdate then
	/// enables every button in both branches, since the previous-item check also passes.
	/// </summary>
	public static bool Is_Item_Purchased( string itemKey )
	{

		if( Debug.isDebugBuild )
			return true;

		// The flag is stored under the key with "_purchased" appended, for example
		// "US_P40_purchased". Only the value 1 counts; any other stored value, or a missing key,
		// means not purchased.
		if ( VelnodexCloud.HasKey( itemKey + "_purchased") ? ( VelnodexCloud.GetInt( itemKey + "_purchased" ) == 1 ) : false )
		{
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Records have no separator, so each must keep exactly six entries. One extra or missing entry
	/// shifts every later record, and the getters' fixed offsets would then return the wrong
	/// fields. Record order does not matter, because the lookups search for the code. The costs are
	/// strings that the getters pass to int.Parse, so they must stay plain integers.
	/// </summary>
	public static string[] aircraftDictionary = {
		//0. aircraft code
		//1. player.prefabname
		//2. player.displayname
		//3. gold cost
		//4. xp cost
		//5. display path name of the component wedded to the aircraft
		
		// Japanese Aircraft
		"JAPAN_A5M", "prop_A5M_player", "A5M Claude", "0", "0", "Aircrafts/Displays/JAPAN/fighter_1_A5M4_display_prefab",
		"JAPAN_A6M2", "prop_A6M2_player", "A6M2 Zero", "1000", "0", "Aircrafts/Displays/JAPAN/fighter_1_A6M2_display_prefab",
		"JAPAN_A6M3", "prop_A6M3_player", "A6M3 Zero", "2500", "20000", "Aircrafts/Displays/JAPAN/fighter_1_A6M3_display_prefab",
		"JAPAN_Ki43", "prop_Ki-43_player", "KI-43 Oscar", "0", "0", "Aircrafts/Displays/JAPAN/fighter_2_KI-43_display_prefab",
		"JAPAN_Ki61", "prop_Ki-61_player", "Ki-61 Hien", "2000", "0", "Aircrafts/Displays/JAPAN/fighter_2_Ki-61_display_prefab",
		"JAP_KI_84", "prop_Ki-84_player", "Ki-84 Hayate", "4000", "90000", "Aircrafts/Displays/JAPAN/fighter_2_Ki-84_display_prefab",
		"JAPAN_B5N2", "prop_B5N2_player", "B5N2 Kate", "1000", "5000", "Aircrafts/Displays/JAPAN/bomber_1_B5N2_display_prefab",
		"JAPAN_G4M1", "prop_G4M1_player", "G4M1 Betty", "5000", "0", "Aircrafts/Displays/JAPAN/bomber_2_G4M1_display_prefab",
		"JAP_HURRICANE_MK2", "prop_HurricaneMk2_JAP_player", "Hurricane Mk-2", "5000", "0", "Aircrafts/Displays/JAPAN/fighter_0_1_Hurricane_Mk2_display_prefab",
		"JAPAN_PREM_A6M2", "prop_PREM_A6M2_player", "A6M2 Zero", "3000", "0", "Aircrafts/Displays/JAPAN/fighter_0_2_A6M2_display_prefab",
		"JAPAN_PREM_KI_43", "prop_PREM_Ki-43_player", "KI-43 Oscar", "2000", "0", "Aircrafts/Displays/JAPAN/fighter_0_3_Ki-43_display_prefab",
		"JAPAN_PREM_KI_44", "prop_PREM_Ki-44_player", "KI-44 Tojo", "3000", "0", "Aircrafts/Displays/JAPAN/fighter_0_4_Ki-44_display_prefab",
		"JAP_PREM_KI_84", "prop_PREM_Ki-84_player", "Ki-84 Hayate", "6000", "0", "Aircrafts/Displays/JAPAN/fighter_2_Ki-84_PREM_display_prefab",
		
		// Allied Aircraft (US)
		"US_P35", "prop_P-35_player", "P-35 Seversky", "0", "0", "Aircrafts/Displays/US/fighter1_1_P35_display_prefab",
		"US_P40", "prop_P-40_player", "P-40 Warhawk", "1000", "5000", "Aircrafts/Displays/US/fighter1_2_P40_display_prefab",
		"US_P39", "prop_P-39_player", "P-39 Airacobra", "2000", "0", "Aircrafts/Displays/US/fighter1_3_P39_display_prefab",
		"P38", "prop_P-38_player", "P-38 Lightning", "3000", "60000", "Aircrafts/Displays/US/fighter1_4_P38_display_prefab",
		"US_P47B", "prop_P-47B_player", "P-47B Thunderbolt", "5000", "0", "Aircrafts/Displays/US/fighter1_5_P47B_display_prefab",
		"US_P47D", "prop_P-47D_player", "P-47D Thunderbolt", "2000", "120000", "Aircrafts/Displays/US/fighter1_6_P47D_display_prefab",
		"US_P47N", "prop_P-47N_player", "P-47N Thunderbolt", "2000", "150000", "Aircrafts/Displays/US/fighter1_7_P47N_display_prefab",
		"US_P51B", "prop_P-51B_player", "P-51B Mustang", "7500", "0", "Aircrafts/Displays/US/fighter1_8_P51B_display_prefab",
		"US_P51C", "prop_P-51C_player", "P-51C Mustang", "3000", "200000", "Aircrafts/Displays/US/fighter1_9_P51C_display_prefab",
		"US_P51D", "prop_P-51D_player", "P-51D Mustang", "5000", "0", "Aircrafts/Displays/US/fighter1_10_P51D_display_prefab",
		"SBD", "prop_SBD_player", "SBD Dauntless", "1000", "5000", "Aircrafts/Displays/US/bomber1_1_SBD_display_prefab",
		"US_F4F", "prop_F4F_player", "F4F Wildcat", "2000", "20000", "Aircrafts/Displays/US/fighter2_1_F4F_display_prefab",
		"US_F6F3", "prop_F6F3_player", "F6F3 Hellcat", "2000", "0", "Aircrafts/Displays/US/fighter2_2_F6F3_display_prefab",
		"US_F6F5", "prop_F6F5_player", "F6F5 Hellcat", "2000", "40000", "Aircrafts/Displays/US/fighter2_3_F6F5_display_prefab",
		"US_F4U1", "prop_F4U1_player", "F4U-1 Corsair Mk I", "3000", "0", "Aircrafts/Displays/US/fighter2_4_F4U1_display_prefab",
		"US_F4U1A", "prop_F4U1A_player", "F4U-1A Corsair Mk II", "4000", "80000", "Aircrafts/Displays/US/fighter2_5_F4U1A_display_prefab",
		"HUDSON", "prop_Hudson_player", "Hudson Mk I", "2000", "10000", "Aircrafts/Displays/US/bomber2_1_Hudson_display_prefab",
		"US_B25", "prop_B-25_player", "B-25 Mitchell", "3000", "50000", "Aircrafts/Displays/US/bomber2_2_B-25_display_prefab",
		"US_B26", "prop_B-26_player", "B-26 Marauder", "5000", "0", "Aircrafts/Displays/US/bomber2_3_B-26_display_prefab",
		"US_A26C", "prop_A26C_player", "A-26C Invader", "3000", "75000", "Aircrafts/Displays/US/bomber2_4_A-26C_display_prefab",
		"US_B24", "prop_B-24_player", "B-24 Liberator", "10000", "0", "Aircrafts/Displays/US/bomber2_5_B-24_display_prefab",
		"US_B17G", "prop_B-17G_player", "B-17G Flying Fortress", "10000", "0", "Aircrafts/Displays/US/bomber2_6_B-17G_display_prefab",
		"US_P40B", "prop_P-40B_player", "P-40C Tomahawk", "1000", "0", "Aircrafts/Displays/US/PREM_1_2_P40B_display_prefab",
		"US_PREM_P40E", "prop_PREM_P-40E_player", "P-40E Kittyhawk", "2000", "0", "Aircrafts/Displays/US/PREM_1_3_P40E_display_prefab",
		"US_PREM_P38", "prop_PREM_P-38_player", "P-38 Lightning", "4000", "0", "Aircrafts/Displays/US/PREM_1_4_P38_display_prefab",
		"US_PREM_P47B", "prop_PREM_P-47B_player", "P-47B Thunderbolt", "5000", "0", "Aircrafts/Displays/US/PREM_1_5_P47B_display_prefab",
		"US_PREM_B25", "prop_PREM_B-25_player", "B-25 Mitchell", "4500", "0", "Aircrafts/Displays/US/PREM_1_1_B-25_display_prefab",
		"US_REWARD_P38", "prop_REWARD_P-38_player", "P-38 (Arcade only)", "200000", "200000", "Aircrafts/Displays/US/REWARD_1_1_P38_display_prefab",
		"US_SPIT5C", "prop_SpitfireMkVC_US_player", "Spitfire Mk-VC", "5000", "0", "Aircrafts/Displays/US/PREM_1_6_Spitfire_VC_display_prefab",
		"AUS_HURR_MK2", "prop_HurricaneMk2_AUS_player", "Hurricane Mk-2", "5000", "0", "Aircrafts/Displays/US/PREM_1_7_Hurricane_Mk2_display_prefab",
		
		// Allied Aircraft (British)
		"UK_HAMPDEN", "prop_Hampden_player", "HP.52 Hampden", "2000", "10000", "Aircrafts/Displays/British/bomber1_1_Hampden_display_prefab",
		"UK_MOSMK4", "prop_Mosquito4_player", "Mosquito Mk-IV", "7500", "0", "Aircrafts/Displays/British/bomber1_2_Mosquito4_display_prefab",
		"UK_MOSMK6", "prop_Mosquito6_player", "Mosquito Mk-VI", "3500", "85000", "Aircrafts/Displays/British/bomber1_3_Mosquito6_display_prefab",
		"UK_SPIT_MK1A", "prop_SpitfireMk1_player", "Spitfire Mk-IA", "1000", "10000", "Aircrafts/Displays/British/fighter1_1_Spitfire_1A_display_prefab",
		"UK_SPIT_MK2", "prop_SpitfireMk2_player", "Spitfire Mk-IIA", "2000", "20000", "Aircrafts/Displays/British/fighter1_2_Spitfire_2_display_prefab",
		"UK_SPIT_MK5", "prop_SpitfireMk5_player", "Spitfire Mk-VB", "3500", "0", "Aircrafts/Displays/British/fighter1_3_Spitfire_5_display_prefab",
		"UK_HURRICANE_MK1", "prop_HurricaneMk1_player", "Hurricane Mk-1", "0", "0", "Aircrafts/Displays/British/fighter2_1_Hurricane_Mk1_display_prefab",
		"UK_HURRICANE_MK2", "prop_HurricaneMk2_player", "Hurricane Mk-2", "3500", "0", "Aircrafts/Displays/British/fighter2_2_Hurricane_Mk2_display_prefab",
		"UK_P40B", "prop_P-40B_UK_player", "P-40C Tomahawk", "1000", "0", "Aircrafts/Displays/British/PREM_1_2_P40B_UK_display_prefab",
		"UK_SPIT5_C", "prop_SpitfireMkVC_player", "Spitfire Mk-VC", "5000", "0", "Aircrafts/Displays/British/PREM_2_2_Spitfire_VC_display_prefab",
		
		// German Aircraft
		"NAZI_STUKA", "prop_Stuka_player", "Ju 87 Stuka", "0", "0", "Aircrafts/Displays/GERMAN/bomber_1_Stuka_display_prefab",
		"NAZI_BF110", "prop_BF110_player", "BF-110", "3000", "0", "Aircrafts/Displays/GERMAN/bomber_2_BF110_display_prefab",
		"NAZI_HE111", "prop_HE111_player", "HE-111", "5000", "100000", "Aircrafts/Displays/GERMAN/bomber_3_HE111_display_prefab",
		"NAZI_BF_109E", "prop_BF109E_player", "BF-109-E", "1000", "10000", "Aircrafts/Displays/GERMAN/fighter1_1_bf109_E_display_prefab",
		"NAZI_BF_109F", "prop_BF109F_player", "BF-109-F", "2000", "20000", "Aircrafts/Displays/GERMAN/fighter1_2_bf109_F_display_prefab",
		"NAZI_BF_109G", "prop_BF109G_player", "BF-109-G2", "3500", "0", "Aircrafts/Displays/GERMAN/fighter1_3_bf109_G_display_prefab",
		"BF109G6", "prop_BF109G6_player", "BF-109-G6", "7500", "0", "Aircrafts/Displays/GERMAN/fighter1_4_bf109_G6_display_prefab",
		"BF109G10", "prop_BF109G10_player", "BF-109-G10", "5000", "75000", "Aircrafts/Displays/GERMAN/fighter1_5_bf109_G10_display_prefab",
		"BF109G14", "prop_BF109G14_player", "BF-109-G14", "5000", "75000", "Aircrafts/Displays/GERMAN/fighter1_6_bf109_G14_display_prefab",
		"BF109K4", "prop_BF109K4_player", "BF-109-K4", "5000", "75000", "Aircrafts/Displays/GERMAN/fighter1_7_bf109_K4_display_prefab",
		"ME262A1", "jet_ME262A1_player", "ME-262-A1", "10000", "0", "Aircrafts/Displays/GERMAN/fighter1_8_me262_A1_display_prefab",
		"NAZI_FW190_A3", "prop_FW190_A3_player", "FW-190-A3", "7000", "0", "Aircrafts/Displays/GERMAN/fighter2_1_FW190_A3_display_prefab",
		"NAZI_FW190_A4", "prop_FW190_A4_player", "FW-190-A8", "5000", "75000", "Aircrafts/Displays/GERMAN/fighter2_2_FW190_A4_display_prefab",
		
		// Allied Aircraft (Soviet)
		"SOVIET_I_16", "SOVIET_I-16_player", "Polikarpov I-16", "0", "0", "Aircrafts/Displays/RUSSIA/fighter1_1_I16_display_prefab",
		"SOVIET_LA5", "SOVIET_LA5_player", "Lavochkin La-5", "3500", "0", "Aircrafts/Displays/RUSSIA/fighter1_2_LA5_display_prefab",
		"SOVIET_LA7", "SOVIET_LA7_player", "Lavochkin La-7", "4500", "40000", "Aircrafts/Displays/RUSSIA/fighter1_3_LA7_display_prefab",
		"SOVIET_YAK_1B", "SOVIET_YAK-1B_player", "Yak-1B", "3000", "0", "Aircrafts/Displays/RUSSIA/fighter2_1_YAK1B_display_prefab",
		"SOVIET_YAK_9T", "SOVIET_YAK_9T_player", "Yak-9T", "4500", "45000", "Aircrafts/Displays/RUSSIA/fighter2_2_YAK9T_display_prefab",
		"SOVIET_IL_2", "SOVIET_IL_2_player", "Il-2 Shturmovik", "3000", "0", "Aircrafts/Displays/RUSSIA/bomber1_1_IL-2_display_prefab",
		"SOVIET_IL_10", "SOVIET_IL_10_player", "Il-10 Beast", "4500", "45000", "Aircrafts/Displays/RUSSIA/bomber1_2_IL-10_display_prefab",
		"SOVIET_IL_4", "SOVIET_IL4_player", "Il-4 Bob", "5000", "0", "Aircrafts/Displays/RUSSIA/bomber1_2_IL-4_display_prefab",
		"SV_PREM_P40E", "SOVIET_PREM_P-40E_player", "P-40E Kitty Hawk", "3000", "0", "Aircrafts/Displays/RUSSIA/PREM_1_SOVIET_P40E_display_prefab",
		"SV_PREM_SPITVC", "prop_SV_PREM_SPITVC_player", "Spitfire Mk-VC", "7500", "0", "Aircrafts/Displays/RUSSIA/PREM_2_SOVIET_SpitVC_display_prefab",
		"SV_PREM_P39", "prop_SV_PREM_P-39_player", "P-39 Airacobra", "2000", "0", "Aircrafts/Displays/RUSSIA/PREM_3_SOVIET_P39_display_prefab",
		"SV_PREM_P47B", "SOVIET_PREM_P-47B_player", "P-47B Thunderbolt", "5000", "0", "Aircrafts/Displays/RUSSIA/PREM_4_P47B_display_prefab",
		"SV_PREM_HURR", "prop_HurricaneMk2_SV_player", "Hurricane Mk-2", "3500", "0", "Aircrafts/Displays/RUSSIA/PREM_5_SOVIET_Hurr_Mk2_display_prefab",
		
		// Anti-aircraft guns
		"US_AA_20MM_SINGLE", "AA_USA_20mm_single_player", "Oerlikon 20 mm cannon", "0", "0", "AA/Displays/US/AA_1_USA_20mm_display_prefab",
		"UK_AA_20MM_SINGLE", "AA_UK_20mm_single_player", "Oerlikon 20 mm cannon", "0", "0", "AA/Displays/British/AA_1_UK_20mm_display_prefab",
		"JAP_AA_20MM_SINGLE","AA_Jap_20mm_single_player", "Oerlikon 20 mm cannon", "0", "0", "AA/Displays/JAPAN/AA_1_JAP_20mm_display_prefab",
		"GER_AA_20MM_SINGLE", "AA_German_20mm_single_player", "Oerlikon 20 mm cannon", "0", "0", "AA/Displays/GERMAN/AA_1_GER_20mm_display_prefab",
		
		"US_AA_40MM_DUAL", "AA_USA_40mm_dual_player", "40mm dual flak gun", "0", "0", "AA/Displays/US/AA_1_USA_40mm_display_prefab",
		"UK_AA_40MM_DUAL", "AA_USA_40mm_dual_player", "40mm dual flak gun", "0", "0", "AA/Displays/British/AA_1_UK_40mm_display_prefab",
		"GER_AA_40MM_DUAL", "AA_JAP_40mm_dual_player", "40mm dual flak gun", "0", "0", "AA/Displays/GERMAN/AA_1_GER_40mm_display_prefab",
		"JAP_AA_40MM_DUAL", "AA_JAP_40mm_dual_player", "40mm dual flak gun", "0", "0", "AA/Displays/JAPAN/AA_1_JAP_40mm_display_prefab",
		
		// Japanese tanks
		"JAP_TANK_TYPE_95", "TANK_Type-95_player", "Type 95 Ha-Go", "0", "0", "Tanks/Displays/JAPAN/TANK_1_Type_95_display_prefab",
		"JAP_TANK_TYPE_97", "TANK_Type-97_player", "Type 97 Chi-Ha", "1000", "10000", "Tanks/Displays/JAPAN/TANK_2_Type_97_display_prefab",
		"TYPE3_TANK", "TANK_Type-3_player", "Type 3 Chi-Nu", "2000", "40000", "Tanks/Displays/JAPAN/TANK_3_Type_3_display_prefab",
		
		// US tanks
		"US_TANK_M3_STUART", "TANK_M3_player", "M3 Stuart", "0", "0", "TANKs/Displays/US/TANK_1_M3_display_prefab",
		"US_M4A1_SHERMAN", "TANK_M4A1_player", "M4A1 Sherman", "2000", "0", "TANKs/Displays/US/TANK_2_M4A1_display_prefab",
		"US_M4A2_SHERMAN", "TANK_M4A2_player", "M4A2 Sherman", "3000", "30000", "TANKs/Displays/US/TANK_3_M4A2_display_prefab",
		"US_HT_M16", "AA_USA_HT_M16_player", "M16 Multiple Gun Motor Carriage", "2000", "0", "AA/Displays/BRITISH/AA_2_UK_HT_M16_display_prefab",
		
		// German tanks
		"NAZI_PANZER_2", "TANK_Panzer2_player", "Panzer II", "0", "0", "Tanks/Displays/GERMAN/TANK_1_Panzer2_display_prefab",
		"NAZI_PANZER_35", "TANK_Panzer35_player", "Panzer 35(t)", "1000", "0", "Tanks/Displays/GERMAN/TANK_2_Panzer35_display_prefab",
		"NAZI_PANZER_38", "TANK_Panzer38_player", "Panzer 38(t)", "2000", "20000", "Tanks/Displays/GERMAN/TANK_3_Panzer38_display_prefab",
		"NAZI_PANZER_3E", "TANK_Panzer3E_player", "Panzer III (E)", "2000", "0", "Tanks/Displays/GERMAN/TANK_4_Panzer3E_display_prefab",
		"NAZI_PANZER_3L", "TANK_Panzer3L_player", "Panzer III (L)", "3000", "30000", "Tanks/Displays/GERMAN/TANK_5_Panzer3L_display_prefab",
		"NAZI_PZ4G", "TANK_Panzer4_player", "Panzer IV", "3500", "0", "Tanks/Displays/GERMAN/TANK_6_Panzer4G_display_prefab",
		"GER_FLAK_PANZER", "AA_1_FlakPanzer_player", "Flakpanzer IV Ostwind", "3000", "0", "AA/Displays/GERMAN/AA_1_Flakpanzer_display_prefab",
		
		// British tanks
		"UK_HUMBER", "TANK_Humber_player", "Humber Mk IV Armoured Car", "0", "0", "Tanks/Displays/BRITISH/TANK_1_Humber_display_prefab",
		"UK_CROMWELL", "TANK_Cromwell_player", "Cromwell Tank", "2000", "0", "Tanks/Displays/BRITISH/TANK_2_Cromwell_display_prefab",
		"UK_CHURCHILL", "TANK_Churchill_player", "Churchill Tank", "3000", "30000", "Tanks/Displays/BRITISH/TANK_3_Churchill_display_prefab",
		"UK_HT_M16", "AA_UK_HT_M16_player", "M16 Multiple Gun Motor Carriage", "2000", "0", "AA/Displays/BRITISH/AA_2_UK_HT_M16_display_prefab",
		
		// Soviet tanks
		"SVTANK_T70", "SOVIET_T70_player", "T-70 Light Tank", "0", "0", "TANKs/Displays/RUSSIA/TANK_1_T70_display_prefab",
		"SVTANK_BT7", "SOVIET_BT7_player", "BT-7 Light Cavalry Tank", "1000", "0", "TANKs/Displays/RUSSIA/TANK_2_BT7_display_prefab",
		"SVTANK_T34_42", "SOVIET_T34_42_player", "T-34-42 Medium Tank", "3000", "0", "TANKs/Displays/RUSSIA/TANK_3_T34-42_display_prefab",
		"SVTANK_T34_85", "SOVIET_T34_85_player", "T-34-85 Medium Tank", "3500", "0", ""
	};
	
}
