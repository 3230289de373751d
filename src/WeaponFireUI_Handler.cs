/*
 * Holds the left and right fire buttons, whose click handlers only log their own names.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponFireUI_Handler : MonoBehaviour
{
	public Button leftFireButton;
	public Button rightFireButton;
	public void LeftFireButtonClicked()
	{	Debug.Log("LeftFireButtonClicked");
	}
	
	public void RightFireButtonClicked()
	{	Debug.Log("RightFireButtonClicked");
	}
}
