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
		CheckAudio(go, PREF_SOUND);
	}

	void Start()
	{
		Started();
		mClick = ClickEvent;
	}

	private void ClickEvent()
	{
		FlipSetting(PREF_SOUND);
	}
}
