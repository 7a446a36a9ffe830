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
		CheckAudio(go, PREF_MUSIC);
	}

	void Start()
	{
		Started();
		mClick = ClickEvent;
	}

	private void ClickEvent()
	{
		// Camerra.MusicCheck plays or stops the music.
		GameObject.FindWithTag("MainCamera").SendMessage("MusicCheck", FlipSetting(PREF_MUSIC));
	}
}
