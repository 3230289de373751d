/*
 * Buys items and loads the player's inventory through the PlayFab client API. GetUserInventory
 * shows loadingPanel while it waits, and hides it on success; OnSharedError hides it on any
 * failure.
 */
using UnityEngine;

using PlayFab;
using PlayFab.SharedModels;
using PlayFab.ClientModels;

[System.Serializable]
public class PlayfabItemLib : MonoBehaviour{
	public GameObject loadingPanel;
	/// <summary>
	/// Shared by all instances; holds the item ids from the last inventory fetch.
	/// </summary>
	public static string strInventory = string.Empty;

    private void OnSharedError(PlayFabError error)
    {
        Debug.Log(error.GenerateErrorReport());//don't delete this plz.
        gameObject.SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
        gameObject.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, error.Error.ToString() + "\n" + error.ErrorMessage);
        gameObject.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
        loadingPanel.SetActive(false);
    }

	public void PurchaseItem(string _itemId, int _price, string _currency, GameObject goCaller)
	{
		var purchaseReq = new PurchaseItemRequest() {
			ItemId = _itemId,
			Price = _price,
			VirtualCurrency = _currency
		};
		
		PlayFabClientAPI.PurchaseItem(
			purchaseReq,
			(result) => {
                        goCaller.BroadcastMessage("OnPurchaseItem", result, SendMessageOptions.DontRequireReceiver);
		},
			OnSharedError
			);
	}

	public void GetUserInventory(GameObject goCaller)
	{
		loadingPanel.SetActive(true);
		var invReq = new GetUserInventoryRequest();
		PlayFabClientAPI.GetUserInventory(invReq,
        	(result) => {
			// Reset before rebuilding so repeated fetches don't pile up; items A and B give "A,B,"
			// with a trailing comma.
			strInventory = string.Empty;
			for(int z = 0; z < result.Inventory.Count; z++)
			{
				strInventory += result.Inventory[z].ItemId +",";
			}
			for(int z = 0; z < result.Inventory.Count; z++)
			{
				// Flags each owned item with key itemId + "_purchased" set to 1.
				VelnodexCloud.SetInt(result.Inventory[z].ItemId + "_purchased", 1);
			}
			loadingPanel.SetActive(false);
		},
			OnSharedError
			);
	}
}
