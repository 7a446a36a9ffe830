/*
 * Tracks the player character's remaining hits and runs the hit, death and level-finish flow. A
 * hit either starts a timed blink, during which Update toggles the mesh renderer, or kills the
 * character once the hit count runs out. Death and level exit both go through DestroyGuy, which
 * stops the surrounding scene objects and deactivates the character. They then delay-invoke a
 * result window whose callbacks create a fade-out and load a scene when the fade stops. OnGUI
 * draws one dot per remaining hit plus the screw count. Pausing broadcasts PauseGame/UnPauseGame
 * to every GameObject, and this component honours it by skipping Update.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Guy/Guy Hit")]
public class GuyHit : MonoBehaviour
{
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

	/// <summary>
	/// Doubles as remaining lives: each accepted hit decrements it, and OnGUI draws one dot per
	/// remaining hit.
	/// </summary>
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

	/// <summary>
	/// Seconds at the start of the level during which the P, Escape and on-screen pause inputs are
	/// ignored; it counts down only in unpaused Update.
	/// </summary>
	private float holdPausePress = 4.2f;

	private State state;

	private float mBlinkTime;

	private float mVisibleFlipCounter;

	private bool mMeshVisible;

	/// <summary>
	/// Delay before the first visibility flip of a blink; the blink countdown itself does not start
	/// until it has elapsed.
	/// </summary>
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
	/// Hits that arrive while a blink is still running are ignored, which gives the character a
	/// grace period after each hit.
	/// </summary>
	public void StartToBlink()
	{
		if (mBlinkTime <= 0f)
		{
			// The sign of the horizontal velocity at impact is stored for hitDirection; a velocity
			// of exactly zero counts as +1.
			mHitDirection = (rigidbody.velocity.x < 0f) ? -1 : 1;
			// The comparison uses the value before the decrement. With the default of 3, the first
			// hit compares 3 and blinks, the second compares 2 and blinks, and the third compares
			// 1 and dies, leaving 0 dots drawn.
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
				// Total blink time is this offset plus BLINK_MAX_TIME, about 2.25 s, with a flip
				// every 0.05 s.
				mTimeOffset = 0.25f;
			}
			// The hit particle template is looked up by tag once and cached; each hit spawns a
			// copy that is destroyed after 2 seconds.
			if (mDoingHit == null)
			{
				GameObject particleGuyHit = GameObject.FindWithTag("ParticleGuyHit");
				if (particleGuyHit != null)
				{
					mDoingHit = particleGuyHit.GetComponent<ParticleSystem>();
				}
			}
			ParticleSystem hitParticle = (ParticleSystem)Instantiate(mDoingHit, transform.position, Quaternion.identity);
			hitParticle.Play();
			Destroy(hitParticle.gameObject, 2f);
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
	/// Death by hit: plays the energy death sound, triggers the shot-death effect, then removes the
	/// character and opens the failure window one second later.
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

	/// <summary>
	/// Finishing a level hides the HUD right away and saves the screw status only when the screw
	/// counter is in use, then shows the continue window after 0.5 s.
	/// </summary>
	public void NextLevel()
	{
		MuteMusic(true);
		mHideGUI = true;
		if (showScrewCount)
		{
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
		GUISkin oldSkin = GUI.skin;
		Matrix4x4 oldMatrix = GUI.matrix;
		GUI.skin = skin;
		// Drawing uses the scaled matrix returned by GarvalixGUI.GetMyResolution(), so the fixed
		// Rect values are in that virtual resolution; the skin and matrix are restored at the end.
		GUI.matrix = GarvalixGUI.GetMyResolution();
		GUI.depth = 20;
		GUI.BeginGroup(position);
		GUI.Label(positionImgLife, imageLife);
		Rect dotPosition = positionImgDot;
		for (int i = 0; i < maxHits; i++)
		{
			GUI.Label(dotPosition, imageDot);
			// Dots are laid side by side, each shifted right by one dot width from positionImgDot.
			dotPosition.x += dotPosition.width;
		}
		GUI.EndGroup();
		if (showScrewCount)
		{
			GUI.Label(positionScrew, imageScrew);
			GUI.color = Color.white;
			GUI.Label(positioScrewPoints, string.Format("{0}", Screw.screwCount));
		}
		GUI.depth = 10;
		if (GUI.Button(new Rect(375f, 4f, 37f, 47f), imagePause) && holdPausePress <= 0f)
		{
			PauseSelect();
		}
		GUI.skin = oldSkin;
		GUI.matrix = oldMatrix;
	}

	public void Awake()
	{
		state = State.stoped;
		mHideGUI = false;
	}

	public void Start()
	{
		mBody = rigidbody;
	}

	public void Update()
	{
		if (mGamePause)
		{
			return;
		}
		// The movement components are looked up lazily, so the check below is skipped until both
		// exist.
		if (mGuyMove == null)
		{
			mGuyMove = GetComponent<GuyMove>();
		}
		if (mGuyJumper == null)
		{
			mGuyJumper = GetComponent<GuyJumper>();
		}
		// The check runs while the jumper is active, or when both the jumper and the walker are
		// disabled. If the character sits unparented with exactly zero velocity for 0.2 s, the
		// jump is stopped and a floor is searched. That frame then returns early, which skips
		// pause input and blinking.
		if (mGuyMove != null && mGuyJumper != null && (mGuyJumper.enabled || (!mGuyJumper.enabled && !mGuyMove.enabled)))
		{
			if (mBody.velocity == Vector3.zero && transform.parent == null)
			{
				mStopTime += Time.deltaTime;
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
			// During the initial offset the mesh stays visible and the blink time does not
			// decrease.
			if (mTimeOffset > 0f)
			{
				mTimeOffset -= Time.deltaTime;
				return;
			}
			mVisibleFlipCounter += Time.deltaTime;
			if (mVisibleFlipCounter >= CHANGE_FLIP_VISIBLE)
			{
				mMeshVisible = !mMeshVisible;
				mVisibleFlipCounter = 0f;
				meshRenderer.enabled = mMeshVisible;
			}
			mBlinkTime -= Time.deltaTime;
			// At the end of the blink the renderer is forced back on, whatever flip state it had
			// last.
			if (mBlinkTime <= 0f)
			{
				state = State.stoped;
				meshRenderer.enabled = true;
			}
		}
		// A one-time flag in PlayerPrefs makes the mission-complete call happen only once, the
		// first time the character reaches y = 85.
		int giftizDone = PlayerPrefs.GetInt("GiftizDone");
		if (giftizDone == 0 && transform.position.y >= 85f)
		{
			PlayerPrefs.SetInt("GiftizDone", 12);
			GiftizBinding.missionComplete();
		}
	}

	private void PauseSelect()
	{
		// Pausing is refused while the failure window is showing.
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
			// The first callback closes the window and resumes every object. The second fades out
			// and loads the menu scene, and the third fades out and reloads the current scene.
			mGuiWin.Show(delegate(InfoWindow w)
			{
				w.Hide();
				UnPauseGameObjects();
			}, delegate
			{
				Fade fade = GetFadeComponent();
				fade.eventStop += delegate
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
	}

	private void PauseGameObjects()
	{
		MuteMusic(true);
		// PauseGame/UnPauseGame reach every GameObject in the scene. DontRequireReceiver lets
		// objects without a handler be skipped without an error.
		GameObject[] objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		foreach (GameObject obj in objects)
		{
			obj.SendMessage("PauseGame", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void UnPauseGameObjects()
	{
		MuteMusic(false);
		GameObject[] objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		foreach (GameObject obj in objects)
		{
			obj.SendMessage("UnPauseGame", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void MuteMusic(bool v)
	{
		GameObject mainCamera = GameObject.FindWithTag("MainCamera");
		mainCamera.GetComponent<Camerra>().MusicMute(v);
	}

	private void ShowFaillWindow()
	{
		// The failure window's callbacks restart the current level or return to the menu after a
		// fade. Screw status, top height and points are saved as soon as the window opens.
		GameObject.FindWithTag(Tags.guiFailed).GetComponent<InfoWindow>().Show(delegate
		{
			Fade fade = GetFadeComponent();
			fade.eventStop += delegate
			{
				Application.LoadLevel(Application.loadedLevel);
			};
		}, delegate
		{
			Fade fade = GetFadeComponent();
			fade.eventStop += delegate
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
			Fade fade = GetFadeComponent();
			fade.eventStop += delegate
			{
				Application.LoadLevel(nextLevelName);
			};
		}, delegate
		{
			Fade fade = GetFadeComponent();
			fade.eventStop += delegate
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
	/// Each call creates a new fade-out object that loads nothing itself. Callers attach the scene
	/// load to eventStop, so the load happens only after the 0.2 s offset plus the 0.4 s fade.
	/// </summary>
	private Fade GetFadeComponent()
	{
		GameObject fadeObject = new GameObject("fadeOut");
		Fade fade = (Fade)fadeObject.AddComponent(typeof(Fade));
		fade.fadeDirection = Fade.FadeDirection.fadeOut;
		fade.transform.position = Vector3.left * 20f;
		fade.color = Resources.Load(InfoWindow.resourceTextureColor) as Texture2D;
		fade.skin = this.skin;
		fade.offsetStartTime = 0.2f;
		fade.time = 0.4f;
		return fade;
	}

	/// <summary>
	/// Order matters: objects that may carry the character are silenced and scene scripts are
	/// stopped before the character disconnects. Physics is then frozen, and the character is moved
	/// 100 units left and deactivated.
	/// </summary>
	private void DestroyGuy()
	{
		SilencePleaseForAllParents();
		GameObject climbTop = GameObject.FindWithTag(Tags.climbTop);
		if (climbTop != null)
		{
			climbTop.GetComponent<ClimbTop>().enabled = false;
		}
		GameObject mainCamera = GameObject.FindWithTag("MainCamera");
		if (mainCamera != null)
		{
			mainCamera.GetComponent<Camerra>().enabled = false;
		}
		GameObject waveMove = GameObject.FindWithTag(Tags.waveMove);
		if (waveMove != null)
		{
			waveMove.SendMessage("StopMove");
		}
		SendMessage("DisconnectAll");
		rigidbody.useGravity = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.Sleep();
		transform.Translate(-100f, 0f, 0f);
		gameObject.active = false;
		HideGuy();
	}

	private void SilencePleaseForAllParents()
	{
		MonoBehaviour[] glueWalls = FindObjectsOfType(typeof(GlueWall)) as MonoBehaviour[];
		MonoBehaviour[] slideWalls = FindObjectsOfType(typeof(SlideWall)) as MonoBehaviour[];
		MonoBehaviour[] rotateBoxes = FindObjectsOfType(typeof(RotateBox)) as MonoBehaviour[];
		MonoBehaviour[] spirals = FindObjectsOfType(typeof(Spiral)) as MonoBehaviour[];
		MonoBehaviour[] tracks = FindObjectsOfType(typeof(Track)) as MonoBehaviour[];
		foreach (MonoBehaviour glueWall in glueWalls)
		{
			glueWall.SendMessage("SilencePlease");
		}
		foreach (MonoBehaviour slideWall in slideWalls)
		{
			slideWall.SendMessage("SilencePlease");
		}
		foreach (MonoBehaviour rotateBox in rotateBoxes)
		{
			rotateBox.SendMessage("SilencePlease");
		}
		foreach (MonoBehaviour spiral in spirals)
		{
			spiral.SendMessage("SilencePlease");
		}
		foreach (MonoBehaviour track in tracks)
		{
			track.SendMessage("SilencePlease");
		}
	}

	/// <summary>
	/// Score is 5 points per saved screw plus the floored last climb height. For example, 4 screws
	/// and a climb of 37.8 give 20 + 37 = 57. The best score is replaced only when strictly
	/// exceeded.
	/// </summary>
	private void SaveGuyPoints()
	{
		int screwPoints = PlayerPrefs.GetInt("screw_count", 0) * 5;
		int climbPoints = Mathf.FloorToInt(PlayerPrefs.GetFloat(ClimbTop.PREF_LAST_CLIMB, 0f));
		int points = screwPoints + climbPoints;
		int bestPoints = PlayerPrefs.GetInt(PREF_POINTS_BEST, 0);
		PlayerPrefs.SetInt(PREF_POINTS_LAST, points);
		if (bestPoints < points)
		{
			PlayerPrefs.SetInt(PREF_POINTS_BEST, points);
		}
	}
}
