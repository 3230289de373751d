using UnityEngine;

public class HideUIControl : MonoBehaviour {

	public GameObject targetUIObject;
	public GameObject buttonShowUI;
	public GameObject buttonHideUI;

	public GameObject panelSubscription;

	//Canvases which needs to be hide when hide ui pressed
	public ShowHideCanvas[] canvases;
	
	// Use this for initialization
	void Start () {
		targetUIObject.SetActive(true);
	}

	/// <summary>
	/// Each of the three objects may be unassigned and is then skipped, but every entry in canvases
	/// must be set.
	/// </summary>
	public void HideUI()
	{
		if(buttonHideUI) buttonHideUI.SetActive(false);
		if(buttonShowUI) buttonShowUI.SetActive(true);
		if(targetUIObject) targetUIObject.SetActive(false);

		foreach(ShowHideCanvas canvas in canvases)
		{
			canvas.HideCanvas();
		}
	}

	void MsgBoxYesButton_clicked()
	{
		if(panelSubscription) panelSubscription.SetActive(true);
	}
	
	
}
