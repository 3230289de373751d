/*
 * Holds the view button and logs a message when ViewClicked is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewUI_Handler : MonoBehaviour
{
	public Button viewButton;
	public void ViewClicked()
	{	Debug.Log("ViewClicked");
	}
}
