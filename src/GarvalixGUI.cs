using UnityEngine;

public class GarvalixGUI
{
	/// <summary>
	/// The GUI matrix that scales the 800x480 layout to the screen.
	/// </summary>
	public static Matrix4x4 GetMyResolution()
	{
		return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / 800f, Screen.height / 480f, 1f));
	}
}
