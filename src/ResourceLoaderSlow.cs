using UnityEngine;
using System.Collections;

// This version of resource managements causes terminal error.
// =======No Longer use this module!!! This may cause missing shader when load from folder.
public class ResourceLoaderSlow : MonoBehaviour {
	public string assetPath;	
	public string assetName;
	public bool useTransformName;
	public string displayText = string.Empty;

	/// <summary>
	/// Each enable broadcasts LoadPrefab to this object and its children, so re-enabling loads
	/// another instance.
	/// </summary>
	void OnEnable()
	{
		if (useTransformName)
		{
			assetName = name;
		}
		BroadcastMessage("LoadPrefab");
	}
	
	IEnumerator LoadPrefab()
	{
		LoadingPanelController.detailLoadingText = displayText;

		ResourceRequest rr = Resources.LoadAsync(assetPath+assetName);
		while(!rr.isDone)
		{
			// The request is checked every half second, so completion can be noticed up to 0.5 s
			// late.
			yield return new WaitForSeconds(0.5f);
		}

		GameObject preCache = rr.asset as GameObject;
		GameObject instance = Instantiate(preCache) as GameObject;
		// The instance is set to zero local position and rotation and unit scale, so it sits
		// exactly on this object.
		instance.transform.parent = transform;
		instance.transform.localEulerAngles = Vector3.zero;
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
	}
}
