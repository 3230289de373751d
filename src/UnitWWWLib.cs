/*
 * Helper methods that each build one cloud API URL from the shared base address and return a new
 * WWW for it, which starts the GET request at once; callers then wait on the returned object. The
 * object holds no state, so the calls can be made in any order.
 */
using UnityEngine;
using System.Text;             // Encoding
using System;                  // Action


/// <summary>
/// Builds GET requests to the cloud API; most parameters go into the query string unencoded
/// except for EscapeUriString.
/// </summary>
public class UnitWWWLib : MonoBehaviour
{    
    /// <summary>
    /// Turns null into an empty value and percent-encodes the rest, so a value such as 'A&amp;B'
    /// becomes 'A%26B' and cannot start a new parameter.
    /// </summary>
    private static string EscapeValue(string value)
    {
        return value == null ? "" : Uri.EscapeDataString(value);
    }
    public WWW UnitList(int offset, int limit)
    {
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "Unit/Listn.php?offset=" + offset.ToString() + "&limit=" + limit);
        return new WWW(url);
    }

    public WWW UnitCreate(string id, string _tag, string name, string motto, string description, string email)
    {
        // EscapeUriString leaves '&', '=' and '?' as they are, so each value is escaped
        // separately with EscapeDataString.
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "Unit/Create.php") + "?id=" + EscapeValue(id) + "&tag=" + EscapeValue(_tag) + "&name=" + EscapeValue(name) + "&desc=" + EscapeValue(description) + "&motto=" + EscapeValue(motto) + "&email=" + EscapeValue(email);
        return new WWW(url);
    }

    public WWW UnitDelete(string id)
    {
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "Unit/Delete.php?id=" + id);
        return new WWW(url);
    }

    public WWW UnitUpdate(string id, string motto, string description, string notice, string email, string weblink)
    {
        // The parameters are sent in a different order than the arguments, but as named query keys
        // their order does not change the meaning of the URL.
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "Unit/Update2.php") + "?motto=" + EscapeValue(motto) + "&desc=" + EscapeValue(description) + "&notice=" + EscapeValue(notice) + "&id=" + EscapeValue(id) + "&email=" + EscapeValue(email) + "&weblink=" + EscapeValue(weblink);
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

    public WWW SendEmail(string fromName, string _from, string address, string subject, string body)
    {
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "Mail/Send.php?fromName=" + fromName + "&from=" + _from + "&address=" + address + "&subject=" + subject + "&body=" + body);
        return new WWW(url);
    }
}
