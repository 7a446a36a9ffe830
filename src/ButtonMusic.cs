using UnityEngine;

/// <summary>
/// Turns the music on or off; the setting is saved and on when unset.
/// </summary>
[AddComponentMenu("Menu/Button Music")]
public class ButtonMusic : Button
{
	public static readonly string PREF_MUSIC = "music";

	public static void CheckAudio(GameObject go)
	{
		if (go.audio != null) {
			go.audio.enabled = PlayerPrefs.GetInt(PREF_MUSIC, 1) == 1;
		}
	}

	void Start()
	{
		Started();
		mClick = ClickEvent;
	}

	private void ClickEvent()
	{
		bool music = PlayerPrefs.GetInt(PREF_MUSIC, 1) != 1;
		PlayerPrefs.SetInt(PREF_MUSIC, music ? 1 : 0);
		// Camerra.MusicCheck plays or stops the music.
		GameObject.FindWithTag("MainCamera").SendMessage("MusicCheck", music);
	}
}
