/*
 * Shows a native alert box through the ASimplePlugin library with one, two or three buttons and an
 * optional icon. Each showMacAlertBox overload loads the named texture from Resources, encodes it
 * to PNG bytes and passes those bytes and their length to the matching native function. It returns
 * that function's integer result unchanged. All three overloads share one static field for the
 * encoded bytes.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class DialogBoxMacOS : MonoBehaviour 
{
	[DllImport ("ASimplePlugin")]
	private static extern int alertBoxWithOneButton(string title, string message, string buttonOneName, byte[] imageData,int size);
	
	[DllImport ("ASimplePlugin")]
	private static extern int alertBoxWithTwoButtons(string title, string message, string buttonOneName, string buttonTwoName, byte[] imageData,int size);
	
	[DllImport ("ASimplePlugin")]
	private static extern int alertBoxWithThreeButtons(string title, string message, string buttonOneName, string buttonTwoName, string buttonThreeName, byte[] imageData,int size);
		
	/// <summary>
	/// This value is kept between calls. A call with a null or empty icon name sends whatever bytes
	/// the last icon-loading call left here, or none if no icon was ever loaded.
	/// </summary>
	private static byte[] imageData = null;
	
	public static int showMacAlertBox(string title, string message,string iconNameWithoutExtention, string buttonOneName)
	{
		// imageData icon must be in Resources folder
		if(iconNameWithoutExtention != null && iconNameWithoutExtention != string.Empty)
		{
			Texture2D icon=(Texture2D)Resources.Load(iconNameWithoutExtention);
			imageData = icon.EncodeToPNG();
		}
		
		// The length is passed separately because a byte[] reaches native code as a plain pointer.
		// With no icon loaded, the native side gets null and 0.
		return alertBoxWithOneButton(title,message,buttonOneName,imageData,imageData != null ? imageData.Length : 0);
		
	}
	
	public static int showMacAlertBox(string title, string message,string iconNameWithoutExtention, string buttonOneName, string buttonTwoName)
	{
		// imageData icon must be in Resources folder
		if(iconNameWithoutExtention != null && iconNameWithoutExtention != string.Empty)
		{
			Texture2D icon=(Texture2D)Resources.Load(iconNameWithoutExtention);
			imageData = icon.EncodeToPNG();
		}
		
		return alertBoxWithTwoButtons(title,message,buttonOneName,buttonTwoName,imageData,imageData != null ? imageData.Length : 0);
		
	}
	
	public static int showMacAlertBox(string title, string message,string iconNameWithoutExtention, string buttonOneName, string buttonTwoName, string buttonThreeName)
	{
		// imageData icon must be in Resources folder
		if(iconNameWithoutExtention != null && iconNameWithoutExtention != string.Empty)
		{
			Texture2D icon=(Texture2D)Resources.Load(iconNameWithoutExtention);
			imageData = icon.EncodeToPNG();
		}
		
		return alertBoxWithThreeButtons(title,message,buttonOneName,buttonTwoName,buttonThreeName,imageData,imageData != null ? imageData.Length : 0);
		
	}
}
