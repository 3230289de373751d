/*
 * Holds network tuning numbers and the match rule flags as static fields. SaveSettings writes
 * eight of the flags to PlayerPrefs as 1 or 0 under keys spelled like the fields. LoadSettings
 * reads those keys back only when a "MaxPlayersPerRoom" key exists, a key SaveSettings itself does
 * not set; otherwise LoadDefault resets them. Renaming a key on one side alone would make loading
 * miss the saved value.
 */
using UnityEngine;

public class GlobalNetwork : MonoBehaviour {

		public static int sendRate = 10;
		public static int sendRateOnSerialize = 5;


		public static int ReSpawnAllow = 8;
		public static int MaxPlayersPerRoom_survival = 8;
		public static int MinPlayersPerRoom_survival = 1;
		public static int SURVIVAL_room_waiting_time = 60;

		public static string NetworkCode = "pub_Mode";
		public static bool isPublicSelected = true;


		public static bool isPrivateGame;

		public static bool isAllowCollisions;
		public static bool isAllowFriendlyFires;

		public static bool isUnlimitedFuel;
		public static bool isUnlimitedAmmo;
		public static bool isUnlimitedCannon;
		public static bool isNoDamage;
		public static bool isNoHUD;
		public static bool isNoBlackOut;
		public static bool isNoTargetView;

		/// <summary>
		/// These five flags, like isPrivateGame and isNoBlackOut, are neither saved, loaded nor
		/// reset by this class, so they keep whatever value they last held in memory, false at
		/// start.
		/// </summary>
		public static bool isNoOutsideView;
		public static bool isNoDamageIndicator;
		public static bool isNoFuelDisplay;




		/// <summary>
		/// Each flag is written on every call, true as 1 and false as 0, so a later load sees a
		/// saved false rather than a missing key.
		/// </summary>
		public static void SaveSettings () {



			if(isAllowCollisions == true){
				PlayerPrefs.SetInt("isAllowCollisions", 1);
			}else{
				PlayerPrefs.SetInt("isAllowCollisions", 0);
			}

			if(isAllowFriendlyFires == true){
				PlayerPrefs.SetInt("isAllowFriendlyFires", 1);
			}else{
				PlayerPrefs.SetInt("isAllowFriendlyFires", 0);
			}



			if(isUnlimitedFuel == true){
				PlayerPrefs.SetInt("isUnlimitedFuel", 1);
			}else{
				PlayerPrefs.SetInt("isUnlimitedFuel", 0);
			}

			if(isUnlimitedAmmo == true){
				PlayerPrefs.SetInt("isUnlimitedAmmo", 1);
			}else{
				PlayerPrefs.SetInt("isUnlimitedAmmo", 0);
			}


			if(isUnlimitedCannon == true){
				PlayerPrefs.SetInt("isUnlimitedCannon", 1);
			}else{
				PlayerPrefs.SetInt("isUnlimitedCannon", 0);
			}

			if(isNoDamage == true){
				PlayerPrefs.SetInt("isNoDamage", 1);
			}else{
				PlayerPrefs.SetInt("isNoDamage", 0);
			}

			if(isNoHUD == true){
				PlayerPrefs.SetInt("isNoHUD", 1);
			}else{
				PlayerPrefs.SetInt("isNoHUD", 0);
			}


			if(isPublicSelected == true){
				PlayerPrefs.SetInt("isPublicSelected", 1);
			}else{
				PlayerPrefs.SetInt("isPublicSelected", 0);
			}








		}

		/// <summary>
		/// Inside the branch, any key that was never saved makes GetInt return Unity's default of
		/// 0, so that flag loads as false rather than as its LoadDefault value. Only a stored 1
		/// turns a flag on.
		/// </summary>
		public static void LoadSettings () {

				if(PlayerPrefs.HasKey ("MaxPlayersPerRoom")){


					if (PlayerPrefs.GetInt ("isAllowCollisions") == 1) {
						isAllowCollisions = true;
					} else {
						isAllowCollisions = false;
					}

					if (PlayerPrefs.GetInt ("isAllowFriendlyFires") == 1) {
						isAllowFriendlyFires = true;
					} else {
						isAllowFriendlyFires = false;
					}




					if (PlayerPrefs.GetInt ("isUnlimitedFuel") == 1) {
						isUnlimitedFuel = true;
					} else {
						isUnlimitedFuel = false;
					}

					if (PlayerPrefs.GetInt ("isUnlimitedAmmo") == 1) {
						isUnlimitedAmmo = true;
					} else {
						isUnlimitedAmmo = false;
					}


					if (PlayerPrefs.GetInt ("isUnlimitedCannon") == 1) {
						isUnlimitedCannon = true;
					} else {
						isUnlimitedCannon = false;
					}

					if (PlayerPrefs.GetInt ("isNoDamage") == 1) {
						isNoDamage = true;
					} else {
						isNoDamage = false;
					}

					if (PlayerPrefs.GetInt ("isNoHUD") == 1) {
						isNoHUD = true;
					} else {
						isNoHUD = false;
					}


					if (PlayerPrefs.GetInt ("isPublicSelected") == 1) {
						isPublicSelected = true;
					} else {
						isPublicSelected = false;
					}





				}else{
						LoadDefault();
				}



		}


		/// <summary>
		/// Defaults allow collisions and friendly fire, select a public game, and switch off every
		/// cheat and hide option this class saves.
		/// </summary>
		public static void LoadDefault () {

				isAllowCollisions = true;
				isAllowFriendlyFires = true;

				isUnlimitedFuel = false;
				isUnlimitedAmmo = false;
				isUnlimitedCannon = false;
				isNoDamage = false;
				isNoHUD = false;
				isPublicSelected = true;



		}







}
