/*
 * Draws three test buttons with immediate-mode GUI. Each click opens a native alert with one, two
 * or three buttons and the icon resource named "icon", then logs the returned integer.
 */
using UnityEngine;

public class GuiManagerDialogBoxMacOS : MonoBehaviour 
{
	
	void OnGUI () 
	{
		if(GUI.Button(new Rect(10,10,200,50),"Show Dialog with One Button"))
		{
			Debug.Log (DialogBoxMacOS.showMacAlertBox("title1","message1","icon", "button 1").ToString());
		}
		
		if(GUI.Button(new Rect(10,100,200,50),"Show Dialog with Two Buttons"))
		{
			Debug.Log (DialogBoxMacOS.showMacAlertBox("title2","message2","icon", "button 1","button 2").ToString());	
		}
		
		if(GUI.Button(new Rect(10,200,200,50),"Show Dialog with Three Buttons"))
		{
			Debug.Log (DialogBoxMacOS.showMacAlertBox("title3","message3","icon", "button 1", "button 2", "button 3").ToString());
		}

	}
}
