/*
 * Controls the child Trail's renderer. ShowStreak shows the trail at full length, and half a
 * second later HideStreak starts a fade. During the fade, Update shrinks the trail time until
 * TurnOff hides the trail and disables the component.
 */
using UnityEngine;

public class GuyStreak : MonoBehaviour {
	private TrailRenderer streak;
	private float hide = -1.0f;

	public void DieShot()
	{
		TurnOff();
	}

	public void Die()
	{
		TurnOff();
	}

	public void ShowStreak () {
		enabled = true;
		if(streak != null)
		{
			streak.renderer.enabled = true;
			streak.time = 1f;
		}
		hide = -1.0f;
		Invoke("HideStreak", 0.5f);
	}

	public void HideStreak () {
		hide = 1.0f;
	}

	void Awake () {
		Transform trail = transform.FindChild("Trail");
		if(trail != null)
		{
			streak = trail.GetComponent<TrailRenderer>();
		}
	}

	// Use this for initialization
	void Start () {
		hide = -1.0f;
		Invoke("HideStreak", 0.5f);
	}
	
	// Update is called once per frame
	void Update () {
		if(hide < 0)
		{
			return;
		}
		// hide falls from 1 to 0 in half a second, so the trail time shrinks from 0.5 to 0.
		hide -=  Time.deltaTime * 2;	
		if(streak != null)
		{
			streak.time = hide * 0.5f;
		}
		
		if(hide <= 0)
		{
			TurnOff();
		}
	}

	private void TurnOff()
	{
		if(streak != null)
		{
			streak.renderer.enabled = false;
		}
		enabled = false;
	}
}
