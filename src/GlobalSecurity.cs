/*
 * Builds lowercase hex digest strings. The two device identifiers hash Unity's device ID, the
 * newer one with the device model appended, so the two differ for one device. StringEnc hashes the
 * message with the first key appended using MD5, then hashes that hex with the second key appended
 * using SHA-256.
 */
using UnityEngine;

public class GlobalSecurity : MonoBehaviour
{

		private static string SecretKey1 = "YOUR_SECRET_KEY_1";
		private static string SecretKey2 = "YOUR_SECRET_KEY_2";


		public static string OldDeviceID ()
		{
				return Md5Sum (SystemInfo.deviceUniqueIdentifier);
		}

		public static string DeviceID ()
		{
				return Md5Sum (SystemInfo.deviceUniqueIdentifier + SystemInfo.deviceModel);
		}




		public static string StringEnc (string message)
		{

				return Sha256 (Md5Sum (message + SecretKey1) + SecretKey2);
		}



		public static string Md5Sum (string strToEncrypt)
		{
				System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding ();
				byte[] bytes = ue.GetBytes (strToEncrypt);

				// hash bytes
				System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider ();
				byte[] hashBytes = md5.ComputeHash (bytes);

				// Convert the hashed bytes to a string (base 16)
				string hashString = "";

				for (int i = 0; i < hashBytes.Length; i++) {
						// Each byte becomes two hex digits, so 0x0a gives "0a" rather than "a";
						// MD5's 16 bytes therefore give 32 characters and the final padding adds
						// nothing.
						hashString += System.Convert.ToString (hashBytes [i], 16).PadLeft (2, '0');
				}

				return hashString.PadLeft (32, '0');
		}

		public static string Sha256 (string strToEncrypt)
		{
				System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding ();
				byte[] bytes = ue.GetBytes (strToEncrypt);

				// hash bytes
				System.Security.Cryptography.SHA256CryptoServiceProvider md5 = new System.Security.Cryptography.SHA256CryptoServiceProvider ();
				byte[] hashBytes = md5.ComputeHash (bytes);
		
				// Convert the hashed bytes to a string (base 16)
				string hashString = "";
		
				for (int i = 0; i < hashBytes.Length; i++) {
						hashString += System.Convert.ToString (hashBytes [i], 16).PadLeft (2, '0');
				}
		
				// SHA-256 gives 32 bytes, or 64 hex characters, so this padding to 32 leaves the
				// result unchanged.
				return hashString.PadLeft (32, '0');
		}



}
