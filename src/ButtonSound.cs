using UnityEngine;

/// <summary>
/// Turns the sounds on or off; the setting is saved and on when unset.
/// </summary>
[AddComponentMenu("Menu/Button Sound")]
public class ButtonSound : Button
{
	public static readonly string PREF_SOUND = "sound";

	public static void CheckAudio(GameObject go)
	{
		if (go.audio != null) {
			go.audio.enabled = PlayerPrefs.GetInt(PREF_SOUND, 1) == 1;
		}
	}

	void Start()
	{
		Started();
		mClick = ClickEvent;
	}

	private void ClickEvent()
	{
		PlayerPrefs.SetInt(PREF_SOUND, (PlayerPrefs.GetInt(PREF_SOUND, 1) == 1) ? 0 : 1);
	}
}
