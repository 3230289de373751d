/*
 * Outside server mode, sends a registration request on start, carrying the distribution name as
 * the product. The device and active fields are built from the device identifier, and the model or
 * product, passed through GlobalSecurity.StringEnc.
 */
using System.Collections;
using UnityEngine;

public class OwnershipManager : MonoBehaviour
{
    public string DB_url = "http://deviceregister.example/";

    void Start()
    {
        if (Global.gameMode == Global.GameMode.SERVER)
        {
            // no client to update
            return;
        }
        BroadcastMessage("registerDevice", GlobalDist.gameDist.ToString());
    }

    IEnumerator registerDevice(string product)
    {
        WWW www = new WWW(DB_url + "RegisterDevice.php?" + "deviceID=" +
            CryptedDeviceID() + "&product=" + product + "&active=" + CryptedYes(product));
        // Waits for the request to finish. The response is never read, so a failed request goes
        // unnoticed.
        yield return www;
    }

    string CryptedYes(string product)
    {
        return GlobalSecurity.StringEnc(SystemInfo.deviceUniqueIdentifier + "_yes" + product);
    }

    string CryptedDeviceID()
    {
        return GlobalSecurity.StringEnc(SystemInfo.deviceUniqueIdentifier + "_" + SystemInfo.deviceModel);
    }
}
