using System;
using UnityEngine;

[AddComponentMenu("Scripts/Guy/Guy Hit")]
public class GuyHit : MonoBehaviour
{
	/// <summary>
	/// Only blinking is ever used to gate behaviour; stoped is the resting state and die is never
	/// assigned in this class.
	/// </summary>
	public enum State
	{
		stoped,
		blinking,
		die
	}

	public static readonly float BLINK_MAX_TIME = 2f;

	public static readonly float CHANGE_FLIP_VISIBLE = 0.05f;

	public static readonly string PREF_POINTS_LAST = "points_last";

	public static readonly string PREF_POINTS_BEST = "points_best";

	public int maxHits = 3;

	public int sceneMenuIndex;

	public string menuLevel = "menu_levels";

	public GUISkin skin;

	public Renderer meshRenderer;

	public Texture2D imageLife;

	public Texture2D imageDot;

	public Texture2D imageScrew;

	public Rect position = new Rect(0f, 10f, 150f, 100f);

	public Rect positionImgLife = new Rect(0f, 2f, 90f, 50f);

	public Rect positionImgDot = new Rect(20f, 35f, 27f, 27f);

	public int fontSize = 3;

	public string nextLevelName;

	public bool showScrewCount = true;

	public Rect positionScrew = new Rect(698f, 10f, 110f, 50f);

	public Rect positioScrewPoints = new Rect(734f, 23f, 70f, 40f);

	public Texture2D imagePause;

	private float holdPausePress = 4.2f;

	private State state;

	private float mBlinkTime;

	private float mVisibleFlipCounter;

	private bool mMeshVisible;

	private float mTimeOffset;

	private InfoWindow mGuiWin;

	private ParticleSystem mDoingHit;

	private GuyMove mGuyMove;

	private GuyJumper mGuyJumper;

	private Rigidbody mBody;

	private float mStopTime;

	private float mHitDirection;

	private bool mHideGUI;

	private bool mGamePause;

	public bool isBlinking
	{
		get
		{
			return mBlinkTime > 0f;
		}
	}

	public float hitDirection
	{
		get
		{
			return mHitDirection;
		}
	}

	/// <summary>
	/// Ignored while a previous hit is still blinking, so one hit spends at most one life per blink
	/// period.
	/// </summary>
	public void StartToBlink()
	{
		if (mBlinkTime <= 0f)
		{
			// The hit direction is +1 unless the body is moving left; standing still counts as +1.
			mHitDirection = ((!(base.rigidbody.velocity.x < 0f)) ? 1 : (-1));
			// The check uses the value before the decrement. With maxHits = 3, the first two hits
			// leave 2 and 1 and the third hit dies. maxHits also sets how many life dots OnGUI
			// draws.
			if (maxHits-- <= 1)
			{
				DieShot();
			}
			else
			{
				state = State.blinking;
				mBlinkTime = BLINK_MAX_TIME;
				mMeshVisible = true;
				mVisibleFlipCounter = 0f;
				// This delay of 0.25 s makes the first flicker start after the hit effect rather
				// than on the same frame.
				mTimeOffset = 0.25f;
			}
			if (mDoingHit == null)
			{
				GameObject gameObject = GameObject.FindWithTag("ParticleGuyHit");
				if (gameObject != null)
				{
					mDoingHit = gameObject.GetComponent<ParticleSystem>();
				}
			}
			// A fresh copy is spawned for each hit and destroyed after 2 s, so the tagged scene
			// particle system acts only as a template.
			ParticleSystem particleSystem = (ParticleSystem)UnityEngine.Object.Instantiate(mDoingHit, base.transform.position, Quaternion.identity);
			particleSystem.Play();
			UnityEngine.Object.Destroy(particleSystem.gameObject, 2f);
		}
	}

	public void HideGuy()
	{
		meshRenderer.enabled = false;
	}

	public bool IsHide()
	{
		return !meshRenderer.enabled;
	}

	/// <summary>
	/// Both death paths mute the music, remove the guy and open the fail window 1 s later, which
	/// leaves time for the death effect.
	/// </summary>
	public void DieShot()
	{
		SendMessage("PlayDieEnergy");
		MuteMusic(true);
		GameObject.FindWithTag(Tags.shotDie).GetComponent<GuyShotDie>().ShotDie();
		DestroyGuy();
		Invoke("ShowFaillWindow", 1f);
	}

	public void Die()
	{
		SendMessage("PlayDieJelly");
		MuteMusic(true);
		DestroyGuy();
		Invoke("ShowFaillWindow", 1f);
	}

	public void NextLevel()
	{
		MuteMusic(true);
		mHideGUI = true;
		if (showScrewCount)
		{
			// The screw status is saved before DestroyGuy runs, while the scene is still intact.
			GameObject.FindWithTag(Tags.windowScrew).SendMessage("SaveScrewStatus");
		}
		DestroyGuy();
		Invoke("ShowNextLevelWindow", 0.5f);
	}

	public void PauseGame()
	{
		mGamePause = true;
	}

	public void UnPauseGame()
	{
		mGamePause = false;
	}

	public void OnGUI()
	{
		if (mHideGUI)
		{
			return;
		}
		// The caller's skin and matrix are stored here and restored at the end, so other OnGUI
		// code is not drawn with this scaling.
		GUISkin skin = GUI.skin;
		Matrix4x4 matrix = GUI.matrix;
		GUI.skin = this.skin;
		GUI.matrix = GarvalixGUI.GetMyResolution();
		GUI.depth = 20;
		GUI.BeginGroup(this.position);
		GUI.Label(positionImgLife, imageLife);
		Rect position = positionImgDot;
		for (int i = 0; i < maxHits; i++)
		{
			GUI.Label(position, imageDot);
			// The dots are laid side by side. With a width of 27, three dots start at x 20, 47 and
			// 74 inside the group.
			position.x += position.width;
		}
		GUI.EndGroup();
		if (showScrewCount)
		{
			GUI.Label(positionScrew, imageScrew);
			GUI.color = Color.white;
			GUI.Label(positioScrewPoints, string.Format("{0}", Screw.screwCount));
		}
		GUI.depth = 10;
		// The button still draws during the initial hold, but clicks are ignored until
		// holdPausePress reaches zero.
		if (GUI.Button(new Rect(375f, 4f, 37f, 47f), imagePause) && holdPausePress <= 0f)
		{
			PauseSelect();
		}
		GUI.skin = skin;
		GUI.matrix = matrix;
	}

	public void Awake()
	{
		state = State.stoped;
		mHideGUI = false;
	}

	public void Start()
	{
		mBody = base.rigidbody;
	}

	public void Update()
	{
		if (mGamePause)
		{
			return;
		}
		if (mGuyMove == null)
		{
			mGuyMove = GetComponent<GuyMove>();
		}
		if (mGuyJumper == null)
		{
			mGuyJumper = GetComponent<GuyJumper>();
		}
		if (mGuyMove != null && mGuyJumper != null && (mGuyJumper.enabled || (!mGuyJumper.enabled && !mGuyMove.enabled)))
		{
			Vector3 velocity = mBody.velocity;
			// A guy parented to a moving platform can have zero velocity while still travelling,
			// so only an unparented guy counts as stuck.
			if (velocity == Vector3.zero && base.transform.parent == null)
			{
				mStopTime += Time.deltaTime;
				// After 0.2 s without motion the jump is ended and the guy is put back on a floor.
				// The return skips blinking and pause input for that frame.
				if (mStopTime >= 0.2f)
				{
					mGuyJumper.StopMe();
					mGuyMove.FindWalkFlor();
					return;
				}
			}
			else
			{
				mStopTime = 0f;
			}
		}
		// The 4.2 s countdown blocks pausing from both the key and the button right after the
		// level starts.
		if (holdPausePress > 0f)
		{
			holdPausePress -= Time.deltaTime;
		}
		if (holdPausePress <= 0f && (Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.Escape)))
		{
			PauseSelect();
		}
		if (state == State.blinking)
		{
			if (mTimeOffset > 0f)
			{
				mTimeOffset -= Time.deltaTime;
				return;
			}
			mVisibleFlipCounter += Time.deltaTime;
			// The visibility flips every 0.05 s, about 40 times over the 2 s blink. Frame time can
			// make each step slightly longer.
			if (mVisibleFlipCounter >= CHANGE_FLIP_VISIBLE)
			{
				mMeshVisible = !mMeshVisible;
				mVisibleFlipCounter = 0f;
				meshRenderer.enabled = mMeshVisible;
			}
			mBlinkTime -= Time.deltaTime;
			if (mBlinkTime <= 0f)
			{
				state = State.stoped;
				// The renderer is forced visible at the end, because the last flip may have left
				// it hidden.
				meshRenderer.enabled = true;
			}
		}
		// The stored value acts as a one-time flag. Any nonzero value stops the mission call from
		// firing again once the guy is above y = 85.
		int @int = PlayerPrefs.GetInt("GiftizDone");
		if (@int == 0 && base.transform.position.y >= 85f)
		{
			PlayerPrefs.SetInt("GiftizDone", 12);
			GiftizBinding.missionComplete();
		}
	}

	private void PauseSelect()
	{
		// Pausing is refused while the fail window is open, so the two windows never overlap.
		if (GameObject.FindWithTag(Tags.guiFailed).GetComponent<InfoWindow>().enabled)
		{
			return;
		}
		if (mGuiWin == null)
		{
			mGuiWin = GameObject.FindWithTag(Tags.guiPause).GetComponent<InfoWindow>();
		}
		if (!mGuiWin.enabled)
		{
			PauseGameObjects();
			// The three callbacks are resume, go to menu and restart. Resume is the only one that
			// unpauses the objects.
			mGuiWin.Show(delegate(InfoWindow w)
			{
				w.Hide();
				UnPauseGameObjects();
			}, delegate
			{
				Fade guy2 = GetFadeComponent();
				guy2.eventStop += delegate
				{
					Application.LoadLevel(menuLevel);
				};
			}, delegate
			{
				Fade guy = GetFadeComponent();
				guy.eventStop += delegate
				{
					Application.LoadLevel(Application.loadedLevelName);
				};
			});
		}
	}

	private void PauseGameObjects()
	{
		MuteMusic(true);
		// Every GameObject receives the message, and objects without a handler are skipped
		// silently.
		GameObject[] array = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		GameObject[] array2 = array;
		foreach (GameObject gameObject in array2)
		{
			gameObject.SendMessage("PauseGame", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void UnPauseGameObjects()
	{
		MuteMusic(false);
		GameObject[] array = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		GameObject[] array2 = array;
		foreach (GameObject gameObject in array2)
		{
			gameObject.SendMessage("UnPauseGame", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void MuteMusic(bool v)
	{
		GameObject gameObject = GameObject.FindWithTag("MainCamera");
		gameObject.GetComponent<Camerra>().MusicMute(v);
	}

	private void ShowFaillWindow()
	{
		GameObject.FindWithTag(Tags.guiFailed).GetComponent<InfoWindow>().Show(delegate
		{
			Fade guy2 = GetFadeComponent();
			guy2.eventStop += delegate
			{
				Application.LoadLevel(Application.loadedLevel);
			};
		}, delegate
		{
			Fade guy = GetFadeComponent();
			guy.eventStop += delegate
			{
				Application.LoadLevel(menuLevel);
			};
		}, null);
		GameObject.FindWithTag(Tags.windowScrew).SendMessage("SaveScrewStatus");
		GameObject.FindWithTag(Tags.climbTop).SendMessage("SaveTheTop", SendMessageOptions.DontRequireReceiver);
		SaveGuyPoints();
	}

	private void ShowNextLevelWindow()
	{
		GameObject.FindWithTag(Tags.guiContinue).GetComponent<InfoWindow>().Show(delegate
		{
			Fade guy2 = GetFadeComponent();
			guy2.eventStop += delegate
			{
				Application.LoadLevel(nextLevelName);
			};
		}, delegate
		{
			Fade guy = GetFadeComponent();
			guy.eventStop += delegate
			{
				Application.LoadLevel(menuLevel);
			};
		}, delegate
		{
			Fade fade = GetFadeComponent();
			fade.eventStop += delegate
			{
				Application.LoadLevel(Application.loadedLevelName);
			};
		});
	}

	/// <summary>
	/// Each call creates a new fade object. Callers attach the level load to eventStop, so the
	/// scene changes only after the fade ends.
	/// </summary>
	private Fade GetFadeComponent()
	{
		GameObject gameObject = new GameObject("fadeOut");
		Fade fade = (Fade)gameObject.AddComponent(typeof(Fade));
		fade.fadeDirection = Fade.FadeDirection.fadeOut;
		fade.transform.position = Vector3.left * 20f;
		fade.color = Resources.Load(InfoWindow.resourceTextureColor) as Texture2D;
		fade.skin = this.skin;
		fade.offsetStartTime = 0.2f;
		fade.time = 0.4f;
		return fade;
	}

	private void DestroyGuy()
	{
		// Moving parts are told to go silent before DisconnectAll detaches the guy from them.
		SilencePleaseForAllParents();
		GameObject gameObject = GameObject.FindWithTag(Tags.climbTop);
		if (gameObject != null)
		{
			gameObject.GetComponent<ClimbTop>().enabled = false;
		}
		GameObject gameObject2 = GameObject.FindWithTag("MainCamera");
		if (gameObject2 != null)
		{
			gameObject2.GetComponent<Camerra>().enabled = false;
		}
		GameObject gameObject3 = GameObject.FindWithTag(Tags.waveMove);
		if (gameObject3 != null)
		{
			gameObject3.SendMessage("StopMove");
		}
		SendMessage("DisconnectAll");
		base.rigidbody.useGravity = false;
		base.rigidbody.velocity = Vector3.zero;
		base.rigidbody.Sleep();
		// The guy is stopped, shifted 100 units left and deactivated, so physics and triggers stop
		// reacting to it.
		base.transform.Translate(-100f, 0f, 0f);
		base.gameObject.active = false;
		HideGuy();
	}

	private void SilencePleaseForAllParents()
	{
		MonoBehaviour[] array = UnityEngine.Object.FindObjectsOfType(typeof(GlueWall)) as MonoBehaviour[];
		MonoBehaviour[] array2 = UnityEngine.Object.FindObjectsOfType(typeof(SlideWall)) as MonoBehaviour[];
		MonoBehaviour[] array3 = UnityEngine.Object.FindObjectsOfType(typeof(RotateBox)) as MonoBehaviour[];
		MonoBehaviour[] array4 = UnityEngine.Object.FindObjectsOfType(typeof(Spiral)) as MonoBehaviour[];
		MonoBehaviour[] array5 = UnityEngine.Object.FindObjectsOfType(typeof(Track)) as MonoBehaviour[];
		foreach (MonoBehaviour monoBehaviour in array)
		{
			monoBehaviour.SendMessage("SilencePlease");
		}
		foreach (MonoBehaviour monoBehaviour2 in array2)
		{
			monoBehaviour2.SendMessage("SilencePlease");
		}
		foreach (MonoBehaviour monoBehaviour3 in array3)
		{
			monoBehaviour3.SendMessage("SilencePlease");
		}
		foreach (MonoBehaviour monoBehaviour4 in array4)
		{
			monoBehaviour4.SendMessage("SilencePlease");
		}
		foreach (MonoBehaviour monoBehaviour5 in array5)
		{
			monoBehaviour5.SendMessage("SilencePlease");
		}
	}

	private void SaveGuyPoints()
	{
		// Each screw is worth 5 points, plus the whole part of the last climb height. For example,
		// 4 screws and a climb of 37.8 give 20 + 37 = 57.
		int num = PlayerPrefs.GetInt("screw_count", 0) * 5;
		int num2 = Mathf.FloorToInt(PlayerPrefs.GetFloat(ClimbTop.PREF_LAST_CLIMB, 0f));
		int num3 = num + num2;
		int @int = PlayerPrefs.GetInt(PREF_POINTS_BEST, 0);
		// The last score is always written. The best score is written only when the new score is
		// strictly higher.
		PlayerPrefs.SetInt(PREF_POINTS_LAST, num3);
		if (@int < num3)
		{
			PlayerPrefs.SetInt(PREF_POINTS_BEST, num3);
		}
	}
}
