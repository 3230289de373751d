using UnityEngine;
using System.Text;             // Encoding
using System;                  // Action


/// <summary>
/// Builds GET requests to the cloud API; every parameter goes into the query string unencoded
/// except for EscapeUriString.
/// </summary>
public class UnitWWWLib : MonoBehaviour
{    
    public WWW UnitList(int offset, int limit)
    {
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "Unit/Listn.php?offset=" + offset.ToString() + "&limit=" + limit);
        return new WWW(url);
    }

    public WWW UnitCreate(string id, string _tag, string name, string motto, string description, string email)
    {
        // EscapeUriString leaves '&', '=' and '?' as they are, so a value that contains them
        // changes the query the server receives.
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "Unit/Create.php?id=" + id + "&tag=" + _tag + "&name=" + name + "&desc=" + description + "&motto=" + motto + "&email=" + email);
        return new WWW(url);
    }

    public WWW UnitDelete(string id)
    {
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "Unit/Delete.php?id=" + id);
        return new WWW(url);
    }

    public WWW UnitUpdate(string id, string motto, string description, string notice, string email, string weblink)
    {
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "Unit/Update2.php?motto=" + motto + "&desc=" + description + "&notice=" + notice + "&id=" + id + "&email=" + email + "&weblink=" + weblink);
        return new WWW(url);
    }

    public WWW UnitGet(string id)
    {
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "Unit/Get.php?id=" + id);
        return new WWW(url);
    }

    public WWW UnitMemberCountUpdate(string unitID, int count)
    {
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "Unit/MemberCountUpdate.php?id=" + unitID + "&count=" + count.ToString());
        
        return new WWW(url);
    }

    public WWW UnitTotalScoreAdd(string unitID, int score)
    {
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "Unit/TotalScoreAdd.php?id=" + unitID + "&score=" + score.ToString());
        Debug.Log(url);
        return new WWW(url);

    }

    /// <summary>
    /// The whole mail body travels in the URL, so its length is limited by what the URL can hold.
    /// </summary>
    public WWW SendEmail(string fromName, string _from, string address, string subject, string body)
    {
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "Mail/Send.php?fromName=" + fromName + "&from=" + _from + "&address=" + address + "&subject=" + subject + "&body=" + body);
        return new WWW(url);
    }
}
