/*
 * Shows a yes/no confirmation through a message box found up the hierarchy, passing this object so
 * the box can call MsgBoxYesButton_clicked, which quits the application.
 */
using UnityEngine;

public class QuitButtonHandler : MonoBehaviour
{
	public static string quitMessage = "Are you sure you want to quit the game?";
	
	public void QuitButtonClicked ()
	{
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, quitMessage);
		SendMessageUpwards (MessageBoxCaller.MessageBoxYESNO, gameObject);
	}
	
	void MsgBoxYesButton_clicked ()
	{
		Application.Quit ();
	}
	
	void On_MessageBox_Return ()
	{
		
	}
}
