/*
 * Looks up display text by phrase: Start splits the table for the selected language index on '~'
 * into alternating key and text entries, and get_String searches the result, so it needs Start to
 * have run first.
 */
using UnityEngine;

public class GlobalLanguage : MonoBehaviour {

	public static int languageIndex;

	public enum KeyPharses{

		EQUIPMENT_CHANGE_ONE_KILL,
		EQUIPMENT_TYPE_NOT_AVAILABLE,
		REFEREE_OBJECTIVE,
		VICTORY_TO_OUR_TEAM,
		BATTLE_LOST,
		AIRPLANE_AVAILABLE_5_KILL

	}


	public static string langEN = 
							   "EQUIPMENT_TYPE_NOT_AVAILABLE~This equipment type not available!~" +
							   "REFEREE_OBJECTIVE~Inflict maximum damage on the enemy force.~" +
							   "VICTORY_TO_OUR_TEAM~Victory belongs to our team!~" +
							   "BATTLE_LOST~Battle lost!~" +
							   "AIRPLANE_AVAILABLE_5_KILL~The Enemy is leading 5 points,\nairplanes are available for Close Air Support!~"
															;


	private static string[] lang;


		
	/// <summary>
	/// Matches the enum name and returns the entry after it: in langEN, BATTLE_LOST is entry 6 and
	/// yields entry 7, "Battle lost!". A key absent from the table, such as
	/// EQUIPMENT_CHANGE_ONE_KILL, returns the error text.
	/// </summary>
	public static string get_String(KeyPharses key){

		for(int i=0; i < lang.Length ;i++){
			if(lang[i] == key.ToString()){
				return lang[i+1];
			}
		}

		return "Language Module Error";
	}

	// Use this for initialization
	void Start () {


		switch (languageIndex) {

		case 0:

			lang = langEN.Split ('~');

			break;


		}

					

	}




}
