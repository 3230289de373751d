/*
 * Shows the paged unit list from the unit server, keeps a total unit count for PanelUnitCreate,
 * and handles applying to the selected unit. _UnitList clears the rows and issues a page request
 * and a full-count request. It then builds one PanelUnitItem per record. Rows call SelectGroup,
 * and ApplyButton_Click checks the player's PlayFab membership before sending the application.
 * Update shows or hides the paging buttons from page_index and pageUnitCount.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using PlayFab;
using PlayFab.EntityModels;

public class PanelUnitManager : MonoBehaviour {

    public PlayfabGroupLib playfab;
    public GameObject unit_item_prefab;
    public Transform allUnitContentPanel;
    public Transform unitMemberContentPanel;
    public Transform unitDetailPanel;
    public int totalUnitCount;      // units on the server (up to the creation cap)
    public int pageUnitCount;       // units on this page
    public Button buttonNext;
    public Button buttonPrev;
    public int page_index = 0;
    public static int page_limit = 25;
    public int list_offset = 0;
    /// <summary>
    /// Time of the last reload accepted by Refresh.
    /// </summary>
    private float prevTime = 0;
    /// <summary>
    /// Empty until a row's detailButton_Click calls SelectGroup.
    /// </summary>
    public string selectedGroupID = string.Empty;


    // A constant 0f would convert to SendMessageOptions and pick the overload that sends no value,
    // so the delay goes as an object.
    void OnEnable()
    {
        // BroadcastMessage also reaches this component, so its own _UnitList runs.
        BroadcastMessage("_UnitList", (object)0f);
    }
    public void SelectGroup(string groupID)
    {
        selectedGroupID = groupID;
    }

    /// <summary>
    /// The apply flow is ListMembership, then OnListMembership, then ApplyToGroup, then
    /// OnApplyToGroup or OnApplyToGroupError.
    /// </summary>
    public void ApplyButton_Click()
    {
        if (selectedGroupID != string.Empty)
        {
            playfab.ListMembership(null, gameObject);
        }
        else
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Please select a unit to apply.");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
        }
    }

    void OnListMembership(ListMembershipResponse result)
    {
        if (result.Groups.Count > 0)
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You are already a member of a different unit.\nLeave first before apply to a new unit.");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
        }
        else
        {
            playfab.ApplyToGroup(selectedGroupID, null, gameObject);
        }
    }

    void OnApplyToGroup(ApplyToGroupResponse result)
    {
        // The message box is red even on success, unlike the green used in PanelUnitCreate.
        SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
        SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Application has been sent for approval!");
        SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
    }
    void OnApplyToGroupError(PlayFabError error)
    {
        string err = "Unknown Error: " + error.Error;
        switch (error.Error)
        {
            case PlayFabErrorCode.EntityIsAlreadyMember:
                err = "You are already member of this unit.";
                break;
            case PlayFabErrorCode.EntityBlockedByGroup:
                err = "You are permanently banned for this group.";
                break;
        }

        SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
        SendMessageUpwards(MessageBoxCaller.MessageBox_Text, err);
        SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
    }

    public void buttonNextPage()
    {
        page_index++;
        // Page 2 gives an offset of 2 × 25 = 50.
        list_offset = page_index * page_limit;
        BroadcastMessage("_UnitList", (object)0f);
    }
    public void buttonPrevPage()
    {
        page_index--;
        // Keeps the offset from going negative when Prev is pressed on the first page.
        if (page_index < 0)
        {
            page_index = 0;
        }
        list_offset = page_index * page_limit;
        BroadcastMessage("_UnitList", (object)0f);
    }

    void Update()
    {
        // Runs every frame. On page 0, Next is always shown and Prev hidden, whatever
        // pageUnitCount is.
        if (page_index == 0)
        {
            buttonNext.gameObject.SetActive(true);
            buttonPrev.gameObject.SetActive(false);
        }
        else
        {
            // A short page means there is nothing further. For example, 18 rows out of 25 hides
            // Next.
            if (pageUnitCount < page_limit)
            {
                buttonNext.gameObject.SetActive(false);
                buttonPrev.gameObject.SetActive(true);
            }
            else
            {
                buttonNext.gameObject.SetActive(true);
                buttonPrev.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Clears the unit and member rows and hides the detail panel before waiting. The page and the
    /// count are then fetched in parallel, and the loop waits for both requests.
    /// </summary>
    public IEnumerator _UnitList(float delay)
    {
        for (int i = 0; i < allUnitContentPanel.childCount; i++)
        {
            Destroy(allUnitContentPanel.GetChild(i).gameObject);
        }

        for (int j = 0; j < unitMemberContentPanel.childCount; j++)
        {
            Destroy(unitMemberContentPanel.GetChild(j).gameObject);
        }

        unitDetailPanel.gameObject.SetActive(false);

        yield return new WaitForSeconds(delay);

        UnitWWWLib unitWWWLib = FindObjectOfType<UnitWWWLib>();
        WWW www = unitWWWLib.UnitList(list_offset, page_limit);
        WWW countWWW = unitWWWLib.UnitList(0, PanelUnitCreate.maximum_unit_allow);
        while (!www.isDone || !countWWW.isDone)
        {
            yield return null;
        }
        if (countWWW.error == null)
        {
            // Each record ends with '~', so "a~b~c~" splits into 4 pieces and counts 3 units. If
            // the count request fails, the previous total is kept.
            totalUnitCount = countWWW.text.Split('~').Length - 1;
        }


        if (www.error != null)
        {
            Debug.Log(www.error);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, www.error);
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);

        }
        else
        {
            // Reset even when the method returns early below, so an empty reply shows the page as
            // empty to Update.
            pageUnitCount = 0;
            if (www.text == string.Empty || www.text == null)
            {
                yield break;
            }

            // The panels were cleared before the wait. Rows present now were added since then, so
            // this run adds nothing rather than duplicating them.
            if (allUnitContentPanel.childCount > 0)
            {
                yield break;
            }

            if (unitMemberContentPanel.childCount > 0)
            {
                yield break;
            }


            string[] txtArray = www.text.Split('~');
            for (int i = 0; i < txtArray.Length - 1; i++)
            {
                pageUnitCount++;
                // Each record's fields are id, name, member count and maximum members. int.Parse
                // throws if either number field is not numeric.
                string[] unitArray = txtArray[i].Split(';');
                GameObject unitObject = Instantiate(unit_item_prefab, allUnitContentPanel);
                unitObject.GetComponent<PanelUnitItem>().groupRank = i+1+list_offset;
                unitObject.GetComponent<PanelUnitItem>().groupID = unitArray[0];
                unitObject.GetComponent<PanelUnitItem>().groupName = unitArray[1];
                unitObject.GetComponent<PanelUnitItem>().groupMemberCount = int.Parse(unitArray[2]);
                unitObject.GetComponent<PanelUnitItem>().groupMemberMax = int.Parse(unitArray[3]);
                
                unitObject.SetActive(true);
            }
            
        }
    }
    /// <summary>
    /// Reloads at most once every 5 seconds. For example, with calls at 10 s and 13 s, only the
    /// first reloads.
    /// </summary>
    public void Refresh()
    {
        if (Time.time - prevTime > 5.0f)
        {
            BroadcastMessage("_UnitList", (object)0f);
            prevTime = Time.time;
        }
    }



}
