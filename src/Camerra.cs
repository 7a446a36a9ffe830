/*
 * Follows the guy vertically and controls the background music object. The guy is found by tag in
 * Start, so it must exist when the scene starts.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Camerra")]
public class Camerra : MonoBehaviour
{
	public GameObject music;
	private Transform mLookAt;
	private readonly Vector3 mOffset = new Vector3(0f, 0.4f, 0f);

	public void MusicMute(bool val)
	{
		if (music.audio) {
			music.audio.mute = val;
		}
	}
	
	public void PlayMusic()
	{
		if (music.audio) {
			music.audio.enabled = true;
			music.audio.Play();
		}
	}
	
	public void StopMusic()
	{
		if (music.audio != null && music.audio.enabled) {
			music.audio.Stop();
		}
	}
	
	public void MusicCheck(bool res)
	{
		if (res) {
			PlayMusic();
		}
		else {
			StopMusic();
		}
	}

	void Awake()
	{
		gameObject.tag = "MainCamera";

		ButtonMusic.CheckAudio(music);
	}

	void Start()
	{
		mLookAt = GameObject.FindWithTag(Tags.guy).transform;
	}

	void LateUpdate()
	{
		Transform sk = mLookAt.parent;
		if ( sk != null) {
			string skTag = sk.tag;
			if ( skTag == Tags.slideWall || skTag == Tags.glueWall ) {
				sk = null;
			}
		}

		Vector3 cam_ = transform.position;
		// The guy's parent is followed instead, unless there is none or it is a slide or glue
		// wall.
		Vector3 look_ = (sk != null) ? mLookAt.parent.position : mLookAt.position;
		look_ += mOffset;

		look_.z = cam_.z;
		look_.x = cam_.x;
		// Only y changes. At 60 frames per second the factor is about 0.067, closing that share of
		// the gap each frame.
		transform.position = Vector3.Lerp(cam_, look_, 4f*Time.deltaTime);
	}
}
