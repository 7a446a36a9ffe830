/*
 * Draws four texture buttons with a custom skin through the scaling matrix taken from GarvalixGUI
 * in Start, so the Rect fields are in that matrix's coordinates.
 */
using UnityEngine;

[AddComponentMenu("Menu/Main Menu")]
public class MainMenu : MonoBehaviour
{
	public GUISkin skin;
	public Rect buttonPlay;
	public Rect buttonMusic;
	public Rect buttonSound;
	public Rect buttonMoreGames;

	public Texture2D texPlay;
	public Texture2D texMusic;
	public Texture2D texSound;
	public Texture2D texMoreGames;

	Matrix4x4 size;

	void Start()
	{
		size = GarvalixGUI.GetMyResolution();
	}

	void OnDrawGizmos()
	{
		Vector3 center = transform.position;
		
		Gizmos.color = Color.red;
		Gizmos.DrawLine(center + Vector3.left * 0.5f, center + Vector3.right * 0.5f);
		Gizmos.DrawLine(center + Vector3.forward * 0.5f, center + Vector3.back * 0.5f);
		Gizmos.DrawLine(center + Vector3.down * 0.5f, center + Vector3.up * 0.5f);
	}

	void OnGUI()
	{
		GUISkin guiSkinOld = GUI.skin;
		Matrix4x4 matrix = GUI.matrix;

		GUI.skin = skin;
		GUI.matrix = size;
		
		GUI.Button(buttonPlay, texPlay);
		GUI.Button(buttonSound, texSound);
		GUI.Button(buttonMusic, texMusic);
		GUI.Button(buttonMoreGames, texMoreGames);

		// The previous skin and matrix are restored so later OnGUI code keeps its own.
		GUI.skin = guiSkinOld;
		GUI.matrix = matrix;
	}
}
