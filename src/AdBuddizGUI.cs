/*
 * Counts each start of this component in PlayerPrefs and, one second later, flags an ad that the
 * next OnGUI call shows once.
 */
using UnityEngine;

public class AdBuddizGUI : MonoBehaviour {

	private bool showBuddiz;


	public void OnGUI(){
		if(showBuddiz){
			AdBuddizBinding.showAd();
			showBuddiz = false;
		}
	}

	public void Awake(){
		showBuddiz = false;
	}

	public void Start(){
		Invoke("CheckAdBuddiz",1f);
	}
	void CheckAdBuddiz(){
		int count = PlayerPrefs.GetInt("AdBuddiz");
		// Counts 0, 4, 8 and so on show an ad.
		if(count == 0 || count%4 == 0){
			showBuddiz = true;
		}
		else{
			showBuddiz = false;
		}

		PlayerPrefs.SetInt("AdBuddiz" ,count+1);


	}
}
