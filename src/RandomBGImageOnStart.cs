using UnityEngine;
using UnityEngine.UI;
// Add this script to a object with a Image component
// User Interface in latest Unity define new element Image instead of guiTexture
public class RandomBGImageOnStart : MonoBehaviour {

	public Image backgroundImage;
	public string imageNamePrefix = "BG";
	public int minIndex = 1;
	public int maxIndex = 19;

	void Awake()
	{
		// Int Range excludes its upper bound, hence +1. With the defaults it loads BG1 to BG19
		// from Resources.
		Sprite bgSprite = Resources.Load<Sprite>(imageNamePrefix+Random.Range(minIndex, maxIndex+1).ToString());
		backgroundImage.sprite = bgSprite;
		backgroundImage.preserveAspect = true;
	}
}
