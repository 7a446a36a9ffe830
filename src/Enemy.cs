using UnityEngine;

/// <summary>
/// Hazard that knocks the guy back on touch; with flipeTimeing it cycles between visible and
/// hidden.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("Scripts/Enemy")]
public class Enemy : MonoBehaviour {
	/// <summary>
	/// Flipe timing do inimigo
	/// </summary>
	public bool flipeTimeing;
	/// <summary>
	/// Tempo que o inimigo fica ativo
	/// </summary>
	public float timeActive = 2;
	/// <summary>
	/// Tempo que o inimigo fica desativado
	/// </summary>
	public float timeSleep = 1;
	/// <summary>
	/// Offset inicial do tempo de ativacao do inimigo
	/// </summary>
	public float offsetTime;
	/// <summary>
	/// Som tocado quando o inimigo acerta o guy
	/// </summary>
	public AudioClip sound;
	
	float mTimeActiveCount;
	float mTimeDisactiveCount;
	
	/// <summary>
	/// Gets a value indicating whether this instance is active.
	/// </summary>
	/// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
	public bool isActive { get { return mTimeActiveCount > 0; } }
	
	public void PlaySound() {
		if (!audio.enabled)
			return;
		
		audio.loop = false;
		audio.clip = sound;
		audio.Play();
	}
	
	void Awake() {
		gameObject.tag = Tags.enemy;
		collider.isTrigger = true;
	}
	
	void Start() {
		// offsetTime lengthens only the first active period, letting several enemies run out of
		// step.
		mTimeActiveCount = timeActive + offsetTime;
		mTimeDisactiveCount = 0;
		
		if (sound == null)
			sound = Resources.Load("hit_electric") as AudioClip;
		
		// The AudioSource is added at runtime, so the prefab must not already have one for the
		// audio calls to use this one.
		gameObject.AddComponent(typeof(AudioSource));
		
		audio.playOnAwake = false;
		ButtonSound.CheckAudio(gameObject);
	}
	
	void LateUpdate() {
		if (!flipeTimeing)
			return;
		
		if (mTimeActiveCount > 0) {
			mTimeActiveCount -= Time.deltaTime;
			// Entering sleep hides this renderer and the direct children's renderers, and HitGuy
			// stops hitting until the sleep time runs out.
			if (mTimeActiveCount <= 0) {
				mTimeDisactiveCount = timeSleep;
				if (renderer)
					renderer.enabled = false;
				foreach (Transform child in transform)
					if (child.renderer)
						child.renderer.enabled = false;
			}
		} else {
			mTimeDisactiveCount -= Time.deltaTime;
			if (mTimeDisactiveCount <= 0) {
				mTimeActiveCount = timeActive;
				if (renderer)
					renderer.enabled = true;
				foreach (Transform child in transform)
					if (child.renderer)
						child.renderer.enabled = true;
			}
		}
	}
	
	// se o guy esta dentro de inimigo, chame isto
	void OnTriggerEnter(Collider c) {
		HitGuy(c);
	}
	
	/// <summary>
	/// Stay also hits, so a guy still inside after blinking ends is hit again.
	/// </summary>
	void OnTriggerStay(Collider c) {
		HitGuy(c);
	}
	
	void HitGuy(Collider c) {
		if (mTimeDisactiveCount <= 0 && c.tag == Tags.guy) {
			GameObject goGuy = c.gameObject;
			GuyHit gHit = goGuy.GetComponent<GuyHit>();
			GuyMove gMove = goGuy.GetComponent<GuyMove>();
			GuyMove.GuyWalkDirection gWalkDir = gMove.walkDirection;
			
			// O guy esta piscando?
			if (gHit.isBlinking)
				return;
			
			gHit.StartToBlink();
			
			Transform t = this.transform;
			Vector3 v = goGuy.transform.position - t.position;
			// Knockback points away from the enemy horizontally: 0.2 of jumpSpeed sideways and 0.5
			// upward, whatever the distance.
			v.x = ((v.x < 0) ? -1 : 1) * GuyJumper.jumpSpeed * 0.2f;
			v.y = GuyJumper.jumpSpeed * 0.5f;
			
			// tocar animacao de bater
			if ((gMove.walkDirection != GuyMove.GuyWalkDirection.left && v.x < 0) ||
				(gMove.walkDirection != GuyMove.GuyWalkDirection.right && v.x > 0)) {
				gMove.WalkDirection(v.x);
				goGuy.SendMessage("DisconnectToJump", v);
				goGuy.SendMessage("PlayAnimation", Animations.hitTurn);
			} else {
				gMove.WalkDirection(v.x);
				goGuy.SendMessage("DisconnectToJump", v);
				goGuy.SendMessage("PlayAnimation", Animations.hit);
			}
			
			PlaySound();
		}
	}
}
