/*
 * Static distribution data: contact links, enums naming the game titles, game distributions and
 * store platforms, and fields holding the selected distribution, platform and store links.
 */
using UnityEngine;

public class GlobalDist : MonoBehaviour {


		public static string FaceBookPageURL = "https://www.facebook.com/examplegamepage";
		public static string FaceBookAppURL = "fb://profile/YOUR_FACEBOOK_PROFILE_ID";
		public static string WebsiteURL = "http://www.game-site.example";
		public static string CustomerSupportURL = "http://game-site.example/customer-support/";


		public enum GameTitle {
				VIETNAM,       // Index = 0
				KOREA,
				WW2
		}

		public enum GameDistribution {
				USAF,       // Index = 0
				VPAF,
				USN,
				STRIKE,
				KOREA,
				WW2

		}



		public enum PlatformDistribution {
				IOS,
				AMA,
				GOO,
				MAC_STORE,
				OCULUS_GO
		}

		/// <summary>
		/// Until assigned, these take their enums' first members, USAF and IOS.
		/// </summary>
		public static GameDistribution gameDist;
		public static PlatformDistribution platDist;

		public static string AppStore_URL;
		public static string AppStore_FULL_URL;


}
