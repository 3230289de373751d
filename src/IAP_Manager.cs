/*
 * Sells gold packs and an ads-free pack by exchanging Unity messages with a store bridge instead
 * of calling it directly. RequestItemData broadcasts the product IDs, and each reply arrives in
 * updatePrice. A tier button checks the gold cap, shows the loading panel and broadcasts
 * PurchaseProduct, and each outcome callback hides the panel again. PurchaseCompleted grants gold
 * and convert limit from the arrays at the product's index, saves the profile and schedules two
 * cloud saves.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class IAP_Manager : MonoBehaviour {
	public PlayfabLib playfabLib;

	/// <summary>
	/// Filled by the event bridge as product, transaction ID and receipt joined by colons;
	/// PurchaseIllegal prefixes it before reporting.
	/// </summary>
	public static string transactionData;

	public Button btnAdsFree;
	public Button btnRestoreAdsFree;
	
	/// <summary>
	/// Matches the grant arrays by index; the ads-free pack must stay last because it is found at
	/// Length - 1 and has no tier_grant entry.
	/// </summary>
	public string[] tier_ProductID = { "Gold1", "Gold2", "Gold3", "Gold4", "Gold5", "Gold7", "Gold10" ,"AdsFree1"};
	public Text[] tier_price_texts;
	public Text[] tier_grant_texts;
	/// <summary>
	/// Example: Gold3 is index 2, so buying it adds 3000 G and raises the convert limit by 800,
	/// within the profile maximum.
	/// </summary>
	public int[] tier_grant = {1000, 2000, 3000, 4000, 5000, 7000, 10000}; //("Tier 1: "Gold1": 1,000 G"; Tier 2: "Gold2",  2,000 G"; Tier 3: "Gold3",  3,000 G")
	public int[] tier_grant_conv_limit = {200, 500, 800, 1500, 2000, 3000, 5000}; //("Tier 1: "Gold1",  + 200 limit"; Tier 2: "Gold2",  + 500 limit"; Tier 3: "Gold3",  + 800 limit")


	public GameObject loadingPanel;
	public GameObject loadingPanelLoadingPurchaseData;
	
	// Use this for initialization
	void Awake () {
		loadingPanelLoadingPurchaseData.SetActive(false);	
	}

	void Start(){
		// Settings load first so disableAds holds the saved choice; the ads-free button then stays
		// only if ads are on and the distribution is not AMA.
		GlobalAds._LoadSettings();
		if(GlobalAds.disableAds==true)
			btnAdsFree.gameObject.SetActive(false);


		btnRestoreAdsFree.gameObject.SetActive(false);

		if(GlobalDist.platDist == GlobalDist.PlatformDistribution.AMA) {
			btnAdsFree.gameObject.SetActive(false);
		}
	}
	
	public void RequestItemData(){
		Debug.Log("********************* RequestItemData " + tier_ProductID.ToString());
		foreach(string str in tier_ProductID){
			Debug.Log(str.ToString());
		}
		// DontRequireReceiver keeps the broadcast silent when no receiver exists, leaving prices
		// unset.
		BroadcastMessage("RequestMultipleProductData", tier_ProductID, SendMessageOptions.DontRequireReceiver);
	}
		
	/// <summary>
	/// IDs match case-insensitively and every matching index is updated. Grant text is filled only
	/// where a text exists, otherwise only the price is shown. Any exception is logged and the
	/// loading panel stays as it was.
	/// </summary>
	public void updatePrice(string productID, string formatted_price){
		try{
			for(int i = 0; i < tier_ProductID.Length; i++){
				if(tier_ProductID[i].ToLower()==productID.ToLower()){
					if(i < tier_grant_texts.Length){
						tier_grant_texts[i].gameObject.SetActive(true);				
						// Example for Gold2: "2000 G (+ 500 G convert limit)".
						tier_grant_texts[i].text = tier_grant[i].ToString() + " G (+ " + tier_grant_conv_limit[i] + " G convert limit)";
					}
					
					tier_price_texts[i].text = formatted_price;
				}
			}
			loadingPanelLoadingPurchaseData.SetActive(false);	
		}catch(Exception ex){
			Debug.Log(ex.Message);	
		}
	}
	
	/// <summary>
	/// Started by the event bridge; it yields one frame, then treats the ads-free product and the
	/// gold tiers separately.
	/// </summary>
	public IEnumerator PurchaseCompleted(string productID){
		//Before buying 
		SendMessageUpwards(VelnodexCloudAPIAccess.SaveTransactionDataShort, "Before purchase");		
		yield return new WaitForSeconds(0);

		loadingPanel.SetActive(false);
		
		if(productID.ToLower()==tier_ProductID[tier_ProductID.Length - 1].ToLower()){	// the ads-free pack is the last product
			GlobalAds.disableAds = true;
			GlobalAds.SaveSettings();
			btnAdsFree.gameObject.SetActive(false);
		}
		
		for(int i = 0; i < tier_ProductID.Length; i++){
			if(tier_ProductID[i].ToLower()==productID.ToLower()){
				if(i < tier_grant_texts.Length)
				{
					GlobalPilotProfile.SetGoldAmount(GlobalPilotProfile.player_goldMedal_amount + Mathf.Abs(tier_grant[i]));
					Debug.Log(GlobalPilotProfile.player_goldMedal_amount + "*********************************************************");
					// Mathf.Abs stops a negative inspector entry from subtracting. Example: limit
					// 4000, max 5000, Gold5 adds 2000 for 6000, capped to 5000.
					GlobalPilotProfile.SetConvLimit( Mathf.Min(GlobalPilotProfile.player_gold_conversion_limit + Mathf.Abs(tier_grant_conv_limit[i]),GlobalPilotProfile.player_gold_conversion_limit_max) );
					Debug.Log(GlobalPilotProfile.player_gold_conversion_limit + "*********************************************************");
					
					GlobalPilotProfile.SaveSettings(false);
					GlobalPilotProfile._ReadDataFromPrefs();
					
					SendMessageUpwards(MessageBoxCaller.MessageBox_Text,"You have purchased " + tier_grant[i].ToString() + " G(GOLD).\nAlso increased your convert limit to " + GlobalPilotProfile.player_gold_conversion_limit + " G.");
					SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
					
					GameCenterController.force_save_data = true;
					// ReportPurchase chains ExtraDataSave, so the save goes out about 4 s and 8 s
					// later; Invoke uses method names, so renaming breaks it.
					Invoke("ReportPurchase", 4);
				}
				// Stops at the first match, so a duplicate ID cannot grant twice.
				break;
			}
		}

	}

	void ReportPurchase(){
		SendMessageUpwards(VelnodexCloudAPIAccess.SaveTransactionData, "SAVE AFTER PURCHASE");
		Invoke("ExtraDataSave", 4);
	}

	void ExtraDataSave()
	{
		SendMessageUpwards(VelnodexCloudAPIAccess.SaveTransactionData, "SAVE AFTER PURCHASE");
	}
	
	/// <summary>
	/// Failed, deferred and cancelled purchases only hide the panel; gold and ads stay unchanged.
	/// </summary>
	public void PurchaseFailed(){
		loadingPanel.SetActive(false);
	}
	
	public void PurchaseDeferred(){
		loadingPanel.SetActive(false);
	}
	
	public void PurchaseCancelled(){
		loadingPanel.SetActive(false);
	}
	
	public void PurchaseIllegal(){
		// Tagged with CHEAT:, then sent 2 s later through ReportPurchase, which repeats the save 4
		// s after that.
		transactionData = "CHEAT:" + transactionData;
		Invoke("ReportPurchase", 2);
		loadingPanel.SetActive(false);
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Illegal purchase reported. This account could be permanently ban!");
		SendMessageUpwards(MessageBoxCaller.MessageBoxOK, this.gameObject);
	} 
	
	public void NoPurchaseFound()
	{
		loadingPanel.SetActive(false);
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Unable to restore purchase or no purchase found!");
		SendMessageUpwards(MessageBoxCaller.MessageBoxOK, this.gameObject);
	}

	/// <summary>
	/// Shows the panel, waits 3 s, clears the camera flag and reloads the current scene, dropping
	/// this object's state.
	/// </summary>
	IEnumerator ReStartMainUIScene(){
		loadingPanel.SetActive(true);
		yield return new WaitForSeconds(3);
		DisableCameraMovement.disableCameraMovement = false;
		Application.LoadLevel(Application.loadedLevelName);
	}

	/// <summary>
	/// Each tier button validates its own index's grant; the Tier7 and Tier10 buttons use indexes 5
	/// and 6.
	/// </summary>
	public void btnPurchase_Tier1_clicked()
	{
		if(purchaseValidation(tier_grant[0])){
			loadingPanel.SetActive(true);
			BroadcastMessage("PurchaseProduct", tier_ProductID[0]);
		}
	}	

	public void btnPurchase_Tier2_clicked()
	{
		if(purchaseValidation(tier_grant[1])){
			loadingPanel.SetActive(true);
			BroadcastMessage("PurchaseProduct", tier_ProductID[1]);
		}
	}	

	public void btnPurchase_Tier3_clicked()
	{
		if(purchaseValidation(tier_grant[2])){
			loadingPanel.SetActive(true);
			BroadcastMessage("PurchaseProduct", tier_ProductID[2]);
		}
	}	

	public void btnPurchase_Tier4_clicked()
	{
		if(purchaseValidation(tier_grant[3])){
			loadingPanel.SetActive(true);
			BroadcastMessage("PurchaseProduct", tier_ProductID[3]);
		}
	}

	public void btnPurchase_Tier5_clicked()
	{
		if(purchaseValidation(tier_grant[4])){
			loadingPanel.SetActive(true);
			BroadcastMessage("PurchaseProduct", tier_ProductID[4]);
		}
	}		
	
	public void btnPurchase_Tier7_clicked()
	{
		if(purchaseValidation(tier_grant[5])){
			loadingPanel.SetActive(true);
			BroadcastMessage("PurchaseProduct", tier_ProductID[5]);
		}
	}	
	
	public void btnPurchase_Tier10_clicked()
	{
		if(purchaseValidation(tier_grant[6])){
			loadingPanel.SetActive(true);
			BroadcastMessage("PurchaseProduct", tier_ProductID[6]);
		}
	}	
	
	/// <summary>
	/// Skips purchaseValidation because this pack grants no gold.
	/// </summary>
	public void btnPurchase_AdsFree_clicked()
	{
		loadingPanel.SetActive(true);
		BroadcastMessage("PurchaseProduct", tier_ProductID[tier_ProductID.Length - 1]);
	}	
	public void btnRestore_AdsFree_clicked()
	{
		loadingPanel.SetActive(true);
		BroadcastMessage("RestoreAdFreePurchase");
	}	
	
	public void btnRestore_Purchase_clicked()
	{
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text,"Restore purchases will return all your GOLDs and reset your XP to 0. \nDo you want to proceed?");
		SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, gameObject);
	}
	
	public void MsgBoxYesButton_clicked()
	{
		loadingPanel.SetActive(true);
		BroadcastMessage("RestorePurchase");
	}
	
	/// <summary>
	/// Refuses a pack that would push gold above the limit; reaching it exactly passes. Example:
	/// 9000 held, limit 10000: Gold2 gives 11000 and is refused, Gold1 gives 10000 and passes.
	/// </summary>
	private bool purchaseValidation(int grant){
		if (GlobalPilotProfile.player_goldMedal_amount + grant > GlobalPilotProfile.player_goldMedal_amount_limit)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Sorry! You cannot own more than " + GlobalPilotProfile.player_goldMedal_amount_limit.ToString() +" G(GOLD).");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
			return false;
		}else
			return true;
}
	
	
}
