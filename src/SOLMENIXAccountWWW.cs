using UnityEngine;

/// <summary>
/// Requests to the web account pages under VelnodexCloudAPI.URL. Passwords come already hashed by
/// the callers (GlobalSecurity.Sha256) and are sent as given.
/// </summary>
public class SOLMENIXAccountWWW {

	// Reply: the stored email when an account has it, empty when the email is free.
	public WWW AccountEmailCheck (string email)
	{
		WWW w = new WWW(VelnodexCloudAPI.URL + "Account/EmailCheck.php?email=" + System.Uri.EscapeDataString(email));
		
		return w;
	}
	
	// Reply: the email when the account was created, empty when the email was already taken.
	public WWW AccountSignUp (string email, string password)
	{
		return EmailPasswordForm("SignUp", email, password);
	}
	
	// Reply: a new access token, empty on a wrong email or password.
	public WWW AccountSignIn (string email, string password)
	{
		return EmailPasswordForm("SignIn", email, password);
	}
	
	// Reply: the email when a temporary password was mailed to it, empty when no account has it.
	public WWW AccountForgotPassword (string email)
	{
		WWW w = new WWW(VelnodexCloudAPI.URL + "Account/ForgotPassword.php?email=" + System.Uri.EscapeDataString(email));
		
		return w;
	}
	
	/// <summary>
	/// Uploads the save tables that VelnodexCloud fills (the same ones SaveTransactionData sends)
	/// for the account of the access token. Reply: the token when saved, empty when the token is not
	/// (or no longer) signed in.
	/// </summary>
	public WWW AccountSaveData (string access_token)
	{
		WWWForm form = new WWWForm();
		form.AddField("token", access_token == null ? string.Empty : access_token);
		form.AddField("data_int", TableText(VelnodexCloudDataSaveRestoreManager.dataTable_Int));
		form.AddField("data_float", TableText(VelnodexCloudDataSaveRestoreManager.dataTable_Float));
		form.AddField("data_string", TableText(VelnodexCloudDataSaveRestoreManager.dataTable_String));
		
		WWW w = new WWW(VelnodexCloudAPI.URL + "Account/SaveData.php", form);
		
		return w;
	}
	
	// Reply: "ints~floats~strings" as last saved for the account of the access token, empty when
	// nothing was saved or the token is not signed in.
	public WWW AccountLoadData (string access_token)
	{
		WWW w = new WWW(VelnodexCloudAPI.URL + "Account/LoadData.php?token=" + System.Uri.EscapeDataString(access_token == null ? string.Empty : access_token));
		
		return w;
	}
	
	static WWW EmailPasswordForm (string page, string email, string password)
	{
		WWWForm form = new WWWForm();
		form.AddField("email", email);
		form.AddField("password", password);
		return new WWW(VelnodexCloudAPI.URL + "Account/" + page + ".php", form);
	}
	
	// A table not made yet (no VelnodexCloudDataSaveRestoreManager has woken) is sent empty.
	static string TableText (System.Collections.Hashtable table)
	{
		return table == null ? string.Empty : table.ToStringFull();
	}
}
