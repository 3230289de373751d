/*
 * Drives the email-and-password login panel. The fields are filled from PlayerPrefs each time the
 * panel is enabled, and the login button passes them to PlayfabLib. On success, VelnodexCloud data
 * is deleted, pilot settings are reloaded, the credentials are saved and MainUI is loaded. Logout
 * forgets credentials, deletes that data and quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class LoginSOLMENIXAccountPanelController : MonoBehaviour
{
    public InputField txtEmailAddress;
    public InputField txtPassword;
    public Button btnLogin;

    void Start()
    {
        // Unity calls Start after the first OnEnable, so the saved values loaded there are cleared
        // on first activation; later re-enables keep them.
        txtEmailAddress.text = string.Empty;
        txtPassword.text = string.Empty;
    }

    /// <summary>
    /// Locally save and reload playfab EmailAddress and Password
    /// </summary>

    public static void SaveEmailPasswordLocally(string email, string password)
    {
        PlayerPrefs.SetString("Playfab_EmailAddress", email);
        PlayerPrefs.SetString("Playfab_Password", password);
    }

    public static string ReadLocallySavedEmail()
    {
        // PlayerPrefs.GetString returns an empty string when the key is absent, so the field stays
        // blank before any save.
        return PlayerPrefs.GetString("Playfab_EmailAddress");
    }

    public static string ReadLocallySavedPassword()
    {
        return PlayerPrefs.GetString("Playfab_Password");
    }

    public static bool IsSavedEmailPasswordLocally()
    {
        // Only the email key is checked, since SaveEmailPasswordLocally writes both keys together.
        return PlayerPrefs.HasKey("Playfab_EmailAddress");
    }

    private void OnEnable()
    {
        txtEmailAddress.text = ReadLocallySavedEmail();
        txtPassword.text = ReadLocallySavedPassword();
    }

    public void btnLoginAccount()
    {
        btnLogin.gameObject.SetActive(false);
        // Cached PlayFab credentials are dropped so this login uses only the typed email and
        // password.
        PlayFabClientAPI.ForgetAllCredentials();
        FindObjectOfType<PlayfabLib>().LoginWithEmailAddress(txtEmailAddress.text, txtPassword.text, (result) =>
        {
            VelnodexCloud.DeleteAll();
            GlobalPilotProfile._LoadSettings();
            // Credentials are stored only after a successful login, so the next OnEnable refills
            // the fields with a pair that worked.
            SaveEmailPasswordLocally(txtEmailAddress.text, txtPassword.text);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "SOLMENIX Account Login successfully.");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
            PlayfabDeviceNumLimitController.first_time = true;
            SceneManager.LoadScene("MainUI");
        }, (error) =>
        {
            FindObjectOfType<PlayfabLogin>().OnPlayFabGenericFailure(error);
        });
        btnLogin.gameObject.SetActive(true);
    }

    public void btnLogoutAccount()
    {
        PlayFabClientAPI.ForgetAllCredentials();
        VelnodexCloud.DeleteAll();
        Application.Quit();
    }
}
