/*
 * Jelly zone trigger: the guy entering gets JellySlowOn and the guy leaving gets JellySlowOff,
 * each with its own sound. Start makes the collider a trigger, loads default clips from Resources
 * when none are assigned, and adds the AudioSource both play methods use. The play methods do
 * nothing while that source is disabled.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
[AddComponentMenu("Scripts/Wawe/Wave Sloow")]
public class WaveSloow : MonoBehaviour {
	
	public AudioClip audioIn;
	public AudioClip audioOut;
	
	void Start () {
		mCollider = collider;
		mCollider.isTrigger = true;
		
		if(audioIn == null){audioIn = Resources.Load("jelly_touch") as AudioClip;}
		if(audioOut == null){audioOut = Resources.Load("jelly_out") as AudioClip;}
		
		gameObject.AddComponent(typeof(AudioSource));
		audio.playOnAwake = false;
		
		ButtonSound.CheckAudio(this.gameObject);
		
	}
	
	public void PlayAudioIn(){
		
		if(!audio.enabled){return;}
		
		audio.loop = false;
		audio.clip = audioIn;
		audio.Play();
		
	}

	public void PlayAudioOut(){
		
		if(!audio.enabled){return;}
		
		audio.loop = false;
		audio.clip = audioOut;
		audio.Play();
		
	}
	
	private Collider mCollider;
	
	void OnTriggerEnter(Collider c){
		if(c.tag == Tags.guy){
			c.SendMessage("JellySlowOn");
			
			PlayAudioIn();
			
		}
	}
	
	void OnTriggerExit(Collider c){
		if(c.tag == Tags.guy){
			c.SendMessage("JellySlowOff");
			
			PlayAudioOut();
			
			}
	}
}
