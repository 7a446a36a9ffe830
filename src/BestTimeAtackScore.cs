using UnityEngine;


public class BestTimeAtackScore : MonoBehaviour
{
	public GameObject cover;

	private string[] levelsName = new string[]{
		"1_level_1_game",
		"1_level_2",
		"1_level_3",
		"1_level_4",
		"1_level_5",
		"1_level_6",
		"1_level_7",
		"1_level_8",
		"2_level_1",
		"2_level_2",
		"2_level_3",
		"2_level_4",
		"2_level_5",
		"2_level_6",
		"2_level_7",
		"2_level_8",
		"3_level_1",
		"3_level_2",
		"3_level_3",
		"3_level_4",
		"3_level_5",
		"3_level_6",
		"3_level_7",
		"3_level_8",		
	};

	void Start()
	{
		// Starts at the level count and goes down for each perfected level in order; the first
		// unplayed or imperfect level stops the count.
		int lockCount = levelsName.Length;
		foreach (string level in levelsName) {
			string score = PlayerPrefs.GetString(level, string.Empty);
			if (score == string.Empty) {
				break;
			}
			string[] stars = score.Split('-');

			// ma wi?cej ni? 1 element jez?eli 3/3
			// i jezeli jest najlepszy
			if ( stars.Length > 1) {
				// int.Parse throws if the stored score is not numeric.
				int collected = int.Parse(stars[1]);
				int total = int.Parse(stars[0]);
				if (collected != total) {
					break;
				}
			}

			lockCount--;
		}

		// Any level left uncounted hides the best time and disables the parent's play button,
		// animation and sound.
		if ( lockCount > 0 ) {
			// nie wszystkie poziomy przejadzone dla 3* wyswietl info 
			// ze trzeba przejac je wszystkie
			Transform parent = transform.parent;
			parent.GetComponent<ButtonPlay>().enabled = false;
			parent.GetComponent<Animation>().enabled = false;
			parent.GetComponent<AudioSource>().enabled = false;
			gameObject.active = false;	
			cover.active = true;
		}
		else {
			cover.active = false;
				// sprawdz najlepszy czas
				float bestTime = PlayerPrefs.GetFloat( TimeAtack.BEST_TIME_PREFF_KEY, 0f);
				// A best time of zero or less means no time attack finished yet.
				if (bestTime <= 0f) {
					gameObject.active = true;
					
					transform.GetComponent<TextMesh>().text = "-- --";
				}
				else {
					gameObject.active = true;
					// Minutes and seconds of the time rounded to whole seconds; for example 125.7
					// seconds shows as "02:06" and 179.6 as "03:00".
					bestTime = Mathf.Round(bestTime);
					transform.GetComponent<TextMesh>().text = string.Format("{0:00}:{1:00}", Mathf.Floor(bestTime/60), (bestTime%60));
				}
		}
	}
}
