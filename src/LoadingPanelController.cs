/*
 * Shows the static detailLoadingText in a UI text every frame, so any code can update it by
 * setting the string; it is cleared on enable and on disable.
 */
using UnityEngine;

public class LoadingPanelController : MonoBehaviour {

	public static string detailLoadingText;

	public UnityEngine.UI.Text TextDetailLoading;


	void OnEnable(){
		detailLoadingText = string.Empty;
		this.TextDetailLoading.text = detailLoadingText;
	}

	void OnDisable(){
		detailLoadingText = string.Empty;
		this.TextDetailLoading.text = detailLoadingText;
	}


	// Update is called once per frame
	void Update () {
		this.TextDetailLoading.text = detailLoadingText;
	}
}
