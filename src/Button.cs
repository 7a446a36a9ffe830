using UnityEngine;

/// <summary>
/// Base of the menu buttons: a mouse press plays the button's animation and sound, then calls
/// mClick, which each button sets in its Start. A disabled or locked button takes no press.
/// </summary>
public class Button : MonoBehaviour
{
	protected delegate void Click();

	public static bool lockAllButtons;

	public bool lockButton;

	protected Click mClick;

	// Set by SceneButton while its level is locked.
	protected bool mLocked;

	protected void Started()
	{
		ButtonSound.CheckAudio(gameObject);
	}

	/// <summary>
	/// Turns the object's AudioSource on or off by a saved setting, on when unset.
	/// </summary>
	protected static void CheckAudio(GameObject go, string key)
	{
		if (go.audio != null) {
			go.audio.enabled = PlayerPrefs.GetInt(key, 1) == 1;
		}
	}

	/// <summary>
	/// Flips a saved setting and returns its new state.
	/// </summary>
	protected static bool FlipSetting(string key)
	{
		bool on = PlayerPrefs.GetInt(key, 1) != 1;
		PlayerPrefs.SetInt(key, on ? 1 : 0);
		return on;
	}

	void OnMouseDown()
	{
		if (lockAllButtons || lockButton || mLocked || !enabled) {
			return;
		}
		if (animation != null) {
			animation.Play();
		}
		if (audio != null && audio.enabled) {
			audio.Play();
		}
		if (mClick != null) {
			mClick();
		}
	}
}
