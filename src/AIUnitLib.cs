/*
 * Maps aircraft codes to AI prefab paths, a BOMBER or FIGHTER role and a country. All of it lives
 * in one flat string array where each unit takes four slots in a row: code, prefab path, role,
 * country. Each lookup method finds the code's position with Array.IndexOf and reads a fixed
 * offset after it, so the four-slot layout must stay intact when entries are added or reordered.
 * The AIUnit enum lists codes by name for callers, and the array is the only source of the data.
 */
using UnityEngine;

public class AIUnitLib : MonoBehaviour 
{
	//make string[] aiUnitDictionary publicly accessible
	public static string[] aiUnitDictionary =
	{
		"US_B17G", "US/prop_B-17G_AI_network", "BOMBER", "US",
		"US_B24", "US/prop_B-24_AI_network", "BOMBER", "US",
		"US_B25", "US/prop_B-25_AI", "BOMBER", "US",
		"US_B26", "US/prop_B-26_AI", "BOMBER", "US",
		"US_A26C", "US/prop_A26C_AI", "BOMBER", "US",
		"HUDSON", "US/prop_Hudson_AI", "BOMBER", "US",
		"SBD", "US/prop_SBD_AI", "BOMBER", "US",
		"US_P51D", "US/prop_P-51D_AI", "FIGHTER", "US",
		"US_P51B", "US/prop_P-51B_AI", "FIGHTER", "US",
		"US_P51C", "US/prop_P-51C_AI", "FIGHTER", "US",
		"US_P47B", "US/prop_P-47B_AI", "FIGHTER", "US",
		"US_P47D", "US/prop_P-47D_AI", "FIGHTER", "US",
		"US_P47N", "US/prop_P-47N_AI", "FIGHTER", "US",
		"US_F4U1", "US/prop_F4U1_AI", "FIGHTER", "US",
		"US_F4U1A", "US/prop_F4U1A_AI", "FIGHTER", "US",		
		"US_F6F3", "US/prop_F6F3_AI", "FIGHTER", "US",
		"US_F6F5", "US/prop_F6F5_AI", "FIGHTER", "US",
		"US_F4F", "US/prop_F4F_AI", "FIGHTER", "US",
		"P38", "US/prop_P-38_AI", "FIGHTER", "US",
		"US_P39", "US/prop_P-39_AI", "FIGHTER", "US",
		"US_PREM_P40E", "US/prop_P-40E_AI", "FIGHTER", "US",
		"US_P40B", "US/prop_P-40C_AI", "FIGHTER", "US",
		"UK_HAMPDEN", "UK/prop_Hampden_AI", "BOMBER", "UK",
		"UK_MOSMK4", "UK/prop_Mosquito4_AI", "BOMBER", "UK",
		"UK_MOSMK6", "UK/prop_Mosquito6_AI", "FIGHTER", "UK",
		"UK_SPIT_MK1A", "UK/prop_SpitfireMk1_AI", "FIGHTER", "UK",
		"UK_SPIT_MK2", "UK/prop_SpitfireMk2_AI", "FIGHTER", "UK",
		"UK_SPIT_MK5", "UK/prop_SpitfireMk5_AI", "FIGHTER", "UK",
		"UK_HURRICANE_MK1", "UK/prop_HurricaneMk1_AI", "FIGHTER", "UK",
		"UK_HURRICANE_MK2", "UK/prop_HurricaneMk2_AI", "FIGHTER", "UK",		
		"SOVIET_I_16", "SOVIET/SOVIET_I-16_AI", "FIGHTER", "SOVIET",
		"SOVIET_LA5", "SOVIET/SOVIET_LA5_AI", "FIGHTER", "SOVIET",
		"SOVIET_LA7", "SOVIET/SOVIET_LA7_AI", "FIGHTER", "SOVIET",
		"SOVIET_YAK_1B", "SOVIET/SOVIET_YAK-1B_AI", "FIGHTER", "SOVIET",
		"SOVIET_YAK_9T", "SOVIET/SOVIET_YAK-9T_AI", "FIGHTER", "SOVIET",
		"SOVIET_IL_2", "SOVIET/SOVIET_IL_2_AI", "BOMBER", "SOVIET",
		"SOVIET_IL_10", "SOVIET/SOVIET_IL_10_AI", "BOMBER", "SOVIET",
		"SOVIET_IL_4", "SOVIET/SOVIET_IL4_AI", "BOMBER", "SOVIET",
		"NAZI_BF_109G", "GERMAN/prop_BF109G_AI", "FIGHTER", "NAZI",
		"NAZI_BF_109F", "GERMAN/prop_BF109F_AI", "FIGHTER", "NAZI",
		"NAZI_BF_109E", "GERMAN/prop_BF109E_AI", "FIGHTER", "NAZI",
		"BF109G6", "GERMAN/prop_BF109G6_AI", "FIGHTER", "NAZI",
		"BF109G10", "GERMAN/prop_BF109G10_AI_network", "FIGHTER", "NAZI",
		"BF109G14", "GERMAN/prop_BF109G14_AI_network", "FIGHTER", "NAZI",
		"BF109K4", "GERMAN/prop_BF109K4_AI_network", "FIGHTER", "NAZI",
		"ME262A1", "GERMAN/jet_ME262A1_AI_network", "FIGHTER", "NAZI",
		"NAZI_FW190_A3", "GERMAN/prop_FW190_A3_AI_network", "FIGHTER", "NAZI",
		"NAZI_FW190_A4", "GERMAN/prop_FW190_A4_AI_network", "FIGHTER", "NAZI",
		"NAZI_FW190_A8", "GERMAN/prop_FW190_A4_AI_network", "FIGHTER", "NAZI",
		"NAZI_BF110", "GERMAN/prop_BF110_AI_network", "FIGHTER", "NAZI",
		"NAZI_STUKA", "GERMAN/prop_Stuka_AI", "BOMBER", "NAZI",
		"NAZI_HE111", "GERMAN/prop_HE111_AI", "BOMBER", "NAZI",
		"JAPAN_PREM_A6M2", "JAPAN/prop_A6M2_AI", "FIGHTER", "JAPAN",
		"JAPAN_A6M2", "JAPAN/prop_A6M2_AI", "FIGHTER", "JAPAN",
		"JAPAN_A5M", "JAPAN/prop_A5M_AI", "FIGHTER", "JAPAN",
		"JAPAN_A6M3", "JAPAN/prop_A6M3_AI", "FIGHTER", "JAPAN",
		"JAP_KI_84", "JAPAN/prop_Ki-84_AI", "FIGHTER", "JAPAN",
		"JAPAN_Ki61", "JAPAN/prop_Ki-61_AI", "FIGHTER", "JAPAN",
		"JAPAN_PREM_KI_44", "JAPAN/prop_Ki-44_AI", "FIGHTER", "JAPAN",
		"JAPAN_PREM_KI_43", "JAPAN/prop_Ki-43_AI", "FIGHTER", "JAPAN",
		"JAPAN_G4M1", "JAPAN/prop_G4M1_AI", "BOMBER", "JAPAN",
		"JAPAN_B5N2", "JAPAN/prop_B5N2_AI", "BOMBER", "JAPAN"
	};

	/// <summary>
	/// Member names match codes in aiUnitDictionary, so a member's ToString() can be passed as
	/// itemCode. The numeric values follow a different order from the array: US_B24 is 0 here but
	/// sits at slots 4 to 7 there. Do not use them as array positions.
	/// </summary>
	public enum AIUnit
	{
		US_B24 = 0,
		US_P51D = 1,
		US_P51B = 2,
		JAPAN_A6M2 = 3,
		BF109G10= 4,
		BF109G6 = 5,
		NAZI_FW190_A3 = 6,
		NAZI_FW190_A4 = 7,
		JAPAN_PREM_A6M2 =8,
		JAP_KI_84 = 9,
		JAPAN_G4M1 = 10,
		US_P47D = 11,
		US_P47N = 12,
		US_P51C = 13,
		US_F4U1 = 14,
		US_F4U1A = 15,
		US_A26C = 16,
		US_B25 = 17,
		US_B26 = 18,
		HUDSON = 19,
		US_F6F3 = 20,
		US_F6F5 = 21,
		US_F4F = 22,
		SBD = 23,
		US_P47B = 24,
		P38 = 25,
		US_P39 = 26,
		US_PREM_P40E = 27,
		US_P40B = 28,
		JAPAN_Ki61 = 29,
		JAPAN_PREM_KI_44 = 30,
		JAPAN_PREM_KI_43 = 31,
		JAPAN_A6M3 = 32,
		JAPAN_A5M = 33,
		JAPAN_B5N2 = 34,
		NAZI_STUKA = 35,
		NAZI_HE111 = 36,
		NAZI_BF110 = 37,
        NAZI_BF_109G = 38,
        NAZI_BF_109F = 39,
        NAZI_BF_109E = 40,
		SOVIET_I_16 = 41,
		SOVIET_LA5 = 42,
		SOVIET_LA7 = 43,
		SOVIET_YAK_1B = 44,
		SOVIET_YAK_9T = 45,
		SOVIET_IL_2 = 46,
		SOVIET_IL_10 = 47,
		SOVIET_IL_4 = 48,
		UK_HAMPDEN = 49,
		UK_MOSMK4 = 50,
		UK_MOSMK6 = 51,
		UK_SPIT_MK1A = 52,
		UK_SPIT_MK2 = 53,
		UK_SPIT_MK5 = 54,
		UK_HURRICANE_MK1 = 55,
		UK_HURRICANE_MK2 = 56,
		ME262A1 = 57,
		BF109G14 = 58,
		BF109K4 = 59,
		US_B17G = 60
	}		

	/// <summary>
	/// Several codes can share one path, such as NAZI_FW190_A4 and NAZI_FW190_A8, so a path does
	/// not identify a single code.
	/// </summary>
	public static  string GetPrefabPath(string itemCode)
	{		
		// IndexOf scans every slot, not just code slots, and returns the first exact match. For
		// example, "US_B25" is found at 8, so slot 9, "US/prop_B-25_AI", is returned. An unknown
		// code gives -1, which makes this return slot 0, the first unit's code.
		int i = System.Array.IndexOf(aiUnitDictionary, itemCode);
		return aiUnitDictionary[i+1];
	}

	public static  string GetUnitType(string itemCode)
	{
		int i = System.Array.IndexOf(aiUnitDictionary, itemCode);
		// Offset 2 is the role slot. For "US_B25" (index 8) this reads slot 10, "BOMBER". With an
		// unknown code (-1) it reads slot 1, which is a prefab path.
		return aiUnitDictionary[i+2];
	}

	public static  string GetUnitCountry(string itemCode)
	{
		int i = System.Array.IndexOf(aiUnitDictionary, itemCode);
		// Offset 3 is the country slot. For "US_B25" this reads slot 11, "US". With an unknown
		// code it reads slot 2.
		return aiUnitDictionary[i+3];
	}	
}
