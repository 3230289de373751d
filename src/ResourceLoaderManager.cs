using UnityEngine;
/*
 * If you encountered missing shader or missing components,
 * just make sure that your component or asset is included to either one of this gameObject.
 * 
 * 1. fastLoadGameObject
 * 2. fullLoadGameObject
 * 
 */
public class ResourceLoaderManager : MonoBehaviour {
	public  GameObject fastLoadGameObject;
	public GameObject fullLoadGameObject;

	private void Awake()
	{
		// Both start inactive, so nothing under them loads until Start activates one.
		fastLoadGameObject.SetActive(false);
		fullLoadGameObject.SetActive(false);
	}

	void Start() {
		if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Easy)
		{
			fastLoadGameObject.SetActive(true);
		}
		else
		{
			if ((GlobalGraphics.simplifyGraphic == 1) || (GlobalGraphics.isLowMemoryDevice == true))
			{
				fastLoadGameObject.SetActive(true);
			}
			else
			{
				fullLoadGameObject.SetActive(true);
			}
		}
	}
}
