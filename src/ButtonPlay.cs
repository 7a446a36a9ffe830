/*
 * A click arms the stop event of the Fade tagged fadeOut with loading levelName, then enables that
 * Fade.
 */
using UnityEngine;

/// <summary>
/// Fades out, then loads levelName.
/// </summary>
[AddComponentMenu("Menu/Button Play")]
public class ButtonPlay : Button
{
	public string levelName;

	void Start()
	{
		Started();
		mClick = ClickEvent;
	}

	private void ClickEvent()
	{
		Fade fadeOut = GameObject.FindWithTag( Tags.fadeOut ).GetComponent<Fade>();
		fadeOut.eventStop = delegate(Fade f){
			Application.LoadLevel(levelName);
		};
		fadeOut.enabled = true;
	}
}
