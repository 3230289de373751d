/*
 * Holds the weapon button; its click handler only writes a log message.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponUI_Handler : MonoBehaviour
{
	public Button weaponButton;
	public void WeaponClicked()
	{	Debug.Log("WeaponClicked");
	}
}
