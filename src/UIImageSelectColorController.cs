/*
 * Gives radio-style highlighting among siblings: selecting tells every object under the parent to
 * unselect, then recolors this image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageSelectColorController : MonoBehaviour {

    public static Color normalColor = new Color(1, 1, 1, 0.5f);
    public static Color selectedColor = new Color(1, 0, 0, 0.5f);

    public Image targetImage;
    
    public void UIImageSelectColor_Select()
    {
        // The broadcast reaches this object too, so the highlight must be set afterwards.
        transform.parent.BroadcastMessage("UIImageSelectColor_UnSelect", SendMessageOptions.DontRequireReceiver);
        targetImage.color = selectedColor;
    }

    public void UIImageSelectColor_UnSelect()
    {
        targetImage.color = normalColor;
    }
}
