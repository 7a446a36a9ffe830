using UnityEngine;

/// <summary>
/// Saves the level's screw status under the level name as "total-collected", keeping the best
/// collected count.
/// </summary>
[AddComponentMenu("Scripts/Window Screw")]
public class WindowScew : MonoBehaviour
{
	private int mScrewAll;

	void Start()
	{
		// The pickups in the scene at its start.
		mScrewAll = GameObject.FindGameObjectsWithTag(Tags.screw).Length;
	}

	public void SaveScrewStatus()
	{
		string key = Application.loadedLevelName;
		int collected = GetScrewStatus(key);
		if (Screw.screwCount > collected) {
			collected = Screw.screwCount;
		}
		PlayerPrefs.SetString(key, mScrewAll + "-" + collected);
		PlayerPrefs.SetInt("screw_count", Screw.screwCount);
	}

	/// <summary>
	/// [0] total, [1] collected; a single empty string when nothing is stored.
	/// </summary>
	public static string[] GetScrewStatusAll(string name)
	{
		return PlayerPrefs.GetString(name, string.Empty).Split('-');
	}

	public static int GetScrewStatus(string name)
	{
		string[] status = GetScrewStatusAll(name);
		if (status.Length < 2) {
			return 0;
		}
		return int.Parse(status[1]);
	}
}
