/*
 * Plays the character's sound effects only while its AudioSource is enabled. Jump, wall hit and
 * fall reuse the character's own source, so each one cuts off the clip before it. Collect and both
 * deaths play on a temporary object at the current position.
 */
using UnityEngine;

[AddComponentMenu ("Scripts/Guy/Guy Sound")]
public class GuySound : MonoBehaviour {
	public AudioClip audioCollect;
	public AudioClip audioJump;
	public AudioClip audioWallHit;
	public AudioClip audioDieEnergy;
	public AudioClip audioDieJelly;
	public AudioClip audioFall;

	public void PlayCollect () {
        if (!audio.enabled)
        {
            return;
        }

		CreateSoundObject(audioCollect);
	}

	public void PlayJump () {
        if (!audio.enabled)
        {
            return;
        }

		audio.clip = audioJump;
		audio.Play ();
	}

	public void PlayWallHit () {
        if (!audio.enabled)
        {
            return;
        }

		audio.clip = audioWallHit;
		audio.Play ();
	}

	public void PlayDieEnergy () {
        if (!audio.enabled)
        {
            return;
        }

		CreateSoundObject(audioDieEnergy);
	}

	public void PlayDieJelly () {
        if (!audio.enabled)
        {
            return;
        }

		CreateSoundObject(audioDieJelly);
	}

	public void PlayFall () {
        if (!audio.enabled)
        {
            return;
        }

		audio.clip = audioFall;
		audio.Play ();
	}

	private void Start ()
    {
        ButtonSound.CheckAudio(gameObject);
    }

    /// <summary>
    /// Each call makes a separate object that keeps sounding however the character moves and is
    /// destroyed after two seconds.
    /// </summary>
    private void CreateSoundObject(AudioClip c)
    {
        GameObject sound = new GameObject("sound collect");
        AudioSource source = sound.AddComponent<AudioSource>();
        sound.transform.position = transform.position;
        source.clip = c;
        source.Play();
        Object.Destroy(sound, 2);
    }
}
