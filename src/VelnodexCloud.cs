/*
 * Stores game values in Prime31's P31Prefs under keys passed through StringEnc, and mirrors each
 * plain key and value into the static tables of VelnodexCloudDataSaveRestoreManager, which
 * SaveTransactionData later uploads. Setters and getters both write to the mirror, so reading a
 * key is enough to include it in the next upload.
 */
using UnityEngine;
using Prime31;

public class VelnodexCloud : MonoBehaviour {
	
	public static void SetString(string key, string value)
    {
		P31Prefs.setString(key.StringEnc(), value);
		
		// The mirror uses the untransformed key, so the uploaded tables carry the plain names
		// while prefs hold the transformed ones.
		VelnodexCloudDataSaveRestoreManager.dataTable_String[key] = value;
				
	}
	
	public static void SetFloat(string key, float value)
    {
		P31Prefs.setFloat(key.StringEnc(), value);
		
		VelnodexCloudDataSaveRestoreManager.dataTable_Float[key] = value;
    }
	
	public static void SetInt(string key, int value)
    {
		P31Prefs.setInt(key.StringEnc(), value);
		
		VelnodexCloudDataSaveRestoreManager.dataTable_Int[key] = value;
				
    }
	
	
    public static string GetString(string key)
    {
		string key_value = P31Prefs.getString(key.StringEnc());
		
		VelnodexCloudDataSaveRestoreManager.dataTable_String[key] = key_value;
				
		return key_value;
		
    }
	
	
    public static int GetInt(string key)
    {			
		int key_value = 0;
		key_value = P31Prefs.getInt(key.StringEnc());
		
		VelnodexCloudDataSaveRestoreManager.dataTable_Int[key] = key_value;
		
		return key_value;
		
	
    }
	
	/// <summary>
	/// When the key is absent, the default is recorded only in the mirror table and is not written
	/// to prefs, so it is still uploaded.
	/// </summary>
	public static int GetInt(string key, int defaultValue)
	{
		if(HasKey(key))
			
			return GetInt(key);
		else
		{
			VelnodexCloudDataSaveRestoreManager.dataTable_Int[key] = defaultValue;
			
			return defaultValue;
		}
		
	}
	
	
    public static float GetFloat(string key)
    {
		float key_value = P31Prefs.getFloat(key.StringEnc());	
		
		VelnodexCloudDataSaveRestoreManager.dataTable_Float[key] = key_value;
		
		return key_value;
		
    }

    public static bool HasKey(string key)
    {
        return P31Prefs.hasKey(key.StringEnc());
    }
	
	
	/// <summary>
	/// Clears PlayerPrefs and the Android saved snapshot; the mirror tables keep their entries.
	/// </summary>
	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
		
		AndroidGameSaveController.DeleteSnapshot();
		

	}


    public static void DeleteKey(string key)
    {
        P31Prefs.removeObjectForKey(key.StringEnc());
    }
}
