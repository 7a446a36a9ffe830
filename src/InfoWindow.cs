using UnityEngine;

/// <summary>
/// A window with a caption and up to three buttons; each button calls the callback given to Show
/// at its place. Hidden until Show.
/// </summary>
[AddComponentMenu("Scripts/GUI/Info Window")]
public class InfoWindow : MonoBehaviour
{
	public delegate void Callback(InfoWindow w);

	public static readonly string resourceTextureColor = "fade_color";
	public static readonly string resourceGuiSkin = "Assets/GUI/JeeSkin.guiskin";

	public GUISkin skin;
	public string caption;
	public string[] buttonLabels = new string[3];

	private Callback[] mCallbacks = new Callback[3];

	void Awake()
	{
		enabled = false;
	}

	public void Show(Callback a, Callback b, Callback c)
	{
		mCallbacks[0] = a;
		mCallbacks[1] = b;
		mCallbacks[2] = c;
		enabled = true;
	}

	public void Hide()
	{
		enabled = false;
	}

	void OnGUI()
	{
		GUISkin oldSkin = GUI.skin;
		Matrix4x4 oldMatrix = GUI.matrix;
		GUI.skin = skin;
		// Laid out on the 800x480 screen.
		GUI.matrix = GarvalixGUI.GetMyResolution();

		GUI.Box(new Rect(200f, 100f, 400f, 280f), caption);
		for (int i = 0; i < mCallbacks.Length; i++) {
			Callback callback = mCallbacks[i];
			if (callback != null && GUI.Button(new Rect(220f + i * 125f, 290f, 110f, 60f), buttonLabels[i])) {
				callback(this);
			}
		}

		GUI.skin = oldSkin;
		GUI.matrix = oldMatrix;
	}
}
