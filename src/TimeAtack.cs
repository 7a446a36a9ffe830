using UnityEngine;

/// <summary>
/// Counts the seconds played in a time-attack level and keeps the best time when it ends.
/// </summary>
[AddComponentMenu("Scripts/Time Atack")]
public class TimeAtack : MonoBehaviour
{
	public static readonly string BEST_TIME_PREFF_KEY = "best_time_atack";

	private float mTime;
	private bool mPause;

	void Awake()
	{
		tag = Tags.guiTimeAtack;
	}

	void Update()
	{
		if (!mPause) {
			mTime += Time.deltaTime;
		}
	}

	public void PauseGame()
	{
		mPause = true;
	}

	public void UnPauseGame()
	{
		mPause = false;
	}

	public void NextLevel()
	{
		enabled = false;
		float best = PlayerPrefs.GetFloat(BEST_TIME_PREFF_KEY, 0f);
		// Zero or less means no time is stored yet.
		if (best <= 0f || mTime < best) {
			PlayerPrefs.SetFloat(BEST_TIME_PREFF_KEY, mTime);
		}
	}
}
