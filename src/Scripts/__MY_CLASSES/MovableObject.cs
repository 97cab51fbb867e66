/*
 * Grid-based movement for a character that steps between map cases. PCControls, MobileControls and
 * MobileControlsGamepad turn keys, swipes, taps or screen-region presses into a direction code in
 * `repeat`, and TreatRepeatCommand turns that code into a move, a rotation or a dash.
 * TryMoveToCaseRelative and TryDashToCaseRelative check the destination's case type and height
 * through MapManager, then hand off to an interaction hook or to
 * ApplyMovementRelative/ApplyDashMovementRelative. Those animate with LeanTween and end in
 * QueuedMovement, which runs a buffered move from m_NextMovement. The flags differentTouch,
 * repeatingMovement and the stored tween ids tie these calls together across frames. A grid path
 * search, water submerge/dive states and status effects share the same movement entry points.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MovableObject : Interactable
{
	/// <summary>
	/// Listeners receive the world-space destination, with its y set to the destination case
	/// height, and the tween duration the move is expected to take.
	/// </summary>
	public delegate void MovableInitiatedMovement(Vector3 destinationRealWorld, float duration);
	/// <summary>
	/// Raised by ApplyMovementRelative and ApplyDashMovementRelative with MovementAnimationDuration
	/// * MovementMultiplier * fallHeight, and by ApplyTeleportRelative with a duration of 0. Awake
	/// clears every subscriber.
	/// </summary>
	public event MovableInitiatedMovement OnMovableAboutToMove;

	public bool RotateBeforeMoving = true;
	/// <summary>
	/// A destination is accepted only when its height minus the current y is strictly below this
	/// value, so any drop passes and a climb of exactly 4.5 is refused.
	/// </summary>
	public float MaxClimbHeight = 4.5f;

	/// <summary>
	/// Base duration of one step; every tween duration here multiplies it by MovementMultiplier,
	/// e.g. 0.5 * 1 = 0.5 s, scaled by a further factor per phase.
	/// </summary>
	public float MovementAnimationDuration = 0.5f;
	public float MovementJumpHeight = 0.25f;
	public float RestingAnimationDistance = 0.15f;
	public float WaterYOffset = 4.5f;
	/// <summary>
	/// Interval between path steps in MoveToNextPathStep; half of it is also used for each of the
	/// two scale tweens of a teleport.
	/// </summary>
	public float TimeBetweenPathSteps = 1f;
	public float TimeBeforeFallingInWater = 0.25f;
	/// <summary>
	/// Delay between becoming submerged and calling Dive.
	/// </summary>
	public float TimeBeforeDiving = 0.5f;
	public float RunningJumpHeightMultiplier = 0.75f;
	public float YOffsetWhenSubmerged = -7f;
	public float YOffsetWhenHidden = -10f;

	[Header("Motion Permissions")]
	[SerializeField]
	protected bool motionAllowed = true;
	[SerializeField]
	protected bool runningAllowed = true;
	[SerializeField]
	protected bool dashingAllowed = true;
	protected float m_MovementMultiplier = 1f;
	public float PowerUpMultiplier = 1;

	/// <summary>
	/// A larger value means slower motion because it multiplies durations: with PowerUpMultiplier 1
	/// and the slow-down value 3, a 0.5 s step becomes 1.5 s.
	/// </summary>
	public virtual float MovementMultiplier
	{
		get { return m_MovementMultiplier * PowerUpMultiplier; }
	}

	[Header("Stealth States")]
	public MovableState WaterState;
	public MovableState BushState;
	public MovableState CamouflageState;

	[Header("Motion States")]
	[SerializeField]
	protected bool inMotion = false;
	[SerializeField]
	protected bool running = false;
	[SerializeField]
	protected bool dashing = false;

	[Space(10)]
	public ParticleSystem GroundWalkingParticleSystem;
	public ParticleSystem WaterWalkingParticleSystem;
	public ParticleSystem DashPreapareParticleSystem;
	public ParticleSystem DashReadyParticleSystem;
	public GameObject DashReadyEffects;

	/// <summary>
	/// Minimum per-frame touch delta, in pixels, for a release to count as a swipe rather than a
	/// tap. AdjustDeadZones rescales it to the screen.
	/// </summary>
	public float MobileDeadZone = 50f;
	/// <summary>
	/// Minimum per-frame touch delta while the finger is still down for it to count as a swipe.
	/// This is larger than the tap dead zone, so the swipe must be faster.
	/// </summary>
	public float RunningDeadZone = 100f;

	public List<AudioClip> BasicStepSounds = new List<AudioClip>();
	public List<AudioClip> RunStepSounds = new List<AudioClip>();

	/// <summary>
	/// Picks a random clip from RunStepSounds on each read and returns null when the list is empty.
	/// m_StartMovementFromGround below does the same with BasicStepSounds.
	/// </summary>
	public AudioClip m_RunMovement
	{
		get
		{
			if(RunStepSounds.Count == 0)
				return null;
			return RunStepSounds[Random.Range(0, RunStepSounds.Count)];
		}
	}
	public AudioClip m_StartMovementFromGround
	{
		get
		{
			if(BasicStepSounds.Count == 0)
				return null;
			return BasicStepSounds[Random.Range(0, BasicStepSounds.Count)];
		}
	}

	public AudioClip m_StartMovementFromWater;
	public AudioClip m_EndMovementOnGround;
	public AudioClip m_EndMovementOnWater;
	public AudioClip m_CancelMovement;
	public AudioClip m_Swimming;
	public AudioClip m_Submerge;
	public AudioClip m_Diving;
	public AudioClip m_Dash;

	public AudioSource m_DashPrepareSource;

	public AudioClip m_MovementInBush;

	protected GameObject m_SelfGameObject;
	/// <summary>
	/// Relative move buffered while a tween is running. Vector3.zero means nothing is queued;
	/// QueuedMovement consumes it when the current move ends.
	/// </summary>
	protected Vector3 m_NextMovement;
	/// <summary>
	/// Direction code shared by the input readers and TreatRepeatCommand: -1 none, 1 left, 2 right,
	/// 3 forward, 4 backward.
	/// </summary>
	protected int repeat = -1;
	protected Vector2 touchBeginPosition;
	protected Vector2 touchEndPosition;
	protected Vector2 movement;
	protected float dX, dY, absdX, absdY;
	/// <summary>
	/// Swipes are projected onto these two unit axes. dY uses screen up, and dX uses screen left,
	/// so a leftward swipe gives a positive dX and maps to code 1.
	/// </summary>
	protected Vector2 mapIncline = new Vector2(0, 1).normalized;
	protected Vector2 mapIncline2 = new Vector2(-1, 0).normalized;
	public float timeForTap = 0.25f;
	protected float touchBeginTime;
	public bool HOLD_TO_RUN = true;
	/// <summary>
	/// Ids of the crouch tween and of the dash-facing rotation. LT_DashRotateId is cancelled
	/// whenever the dash aim changes or the dash fires.
	/// </summary>
	int LT_CrouchingId, LT_DashRotateId;
	/// <summary>
	/// Starts at -2, a value repeat never takes, so the first dash-ready frame always counts as a
	/// direction change.
	/// </summary>
	protected int lastRepeat = -2;

	public bool JOYSTICK_ANCHORED_TO_FIRST_TOUCH = false;
	Vector2 secondTouchBegin;
	Vector2 secondMovement;

	public GameObject m_Body;
	protected float m_CrouchStartTime;
	public DetectionField m_FieldOfDetection;

	/// <summary>
	/// Seconds of holding, after the fixed 0.15 s crouch delay, before a dash is ready; with 1, the
	/// dash is ready 1.15 s after the touch began.
	/// </summary>
	public float m_HoldTimeForDash = 1;
	protected bool m_DashPrepare, m_DashReady;

	/// <summary>
	/// Destination case computed by the Try methods as CurrentGridCase plus the relative offset.
	/// </summary>
	protected Vector3 ResultGridCase;

	bool useRunningDeadzone;
	/// <summary>
	/// Set once a swipe has been classified in the current touch; it blocks dash preparation and
	/// makes the release produce no extra move.
	/// </summary>
	bool hasMoved;
	bool swipeDetected;
	float CurrentDeadZone;
	RectTransform dashButtonGamepad;
	/// <summary>
	/// True after input was released or a new touch began. The next Try call clears it, and while a
	/// tween runs it decides between buffering the move and redirecting it.
	/// </summary>
	protected bool differentTouch;
	Vector3 fovGridCase;

	public CharacterCostume m_Costume;
	public CaseType currentCaseType;
	public GameObject TubaGO;

	public GameObject m_ConfusedEffectGO;
	protected bool m_IsConfused;
	public GameObject m_SlowedDownEffectGO;
	protected bool m_IsSlowedDown;
	public GameObject m_BurningEffectGO;
	protected bool m_IsBurning;

	/// <summary>
	/// Remaining path steps; MoveToNextPathStep removes the first node on each call.
	/// </summary>
	public List<PathNode> m_MainPath;
	public List<PathNode> m_SecondaryPath;

	/// <summary>
	/// Multiplies the x and z of a dash request before GetMaxDashMovement limits it.
	/// </summary>
	public int DashDistance = 3;

	/// <summary>
	/// Scales both dead zones by the screen's short side relative to 1080 px; on a 720 px short
	/// side, 50 becomes about 33.3. Screens with either side at 50 px or less are left unchanged.
	/// </summary>
	protected void AdjustDeadZones()
	{
		if(Screen.width > 50 && Screen.height > 50)
		{
			int smallestSide = Mathf.Min(Screen.width, Screen.height);
			MobileDeadZone = MobileDeadZone * (smallestSide / 1080f);
			RunningDeadZone = RunningDeadZone * (smallestSide / 1080f);
		}
	}

	private void Awake ()
	{
		OnMovableAboutToMove = null;
		m_SelfGameObject = gameObject;
		currentCaseType = CaseType.FREE;
		motionAllowed = true;
		runningAllowed = true;
		dashingAllowed = true;
		inMotion = false;
		running = false;
		dashing = false;

		if(TubaGO != null)
			TubaGO.SetActive(true);

		// Touches are also reported as mouse input, which MobileControlsGamepad reads through
		// Input.GetMouseButton(0).
		Input.simulateMouseWithTouches = true;
	}

	/// <summary>
	/// With Shift held, arrows only turn the character, and only on the frame the key goes down.
	/// Without Shift, a held arrow requests a move every call, in the priority order up, left,
	/// right, down. Moves requested while a tween runs are buffered or redirected by
	/// TryMoveToCaseRelative.
	/// </summary>
	public void PCControls()
	{
		if(Input.GetKey(KeyCode.LeftShift))
		{
			if(Input.GetKeyDown(KeyCode.UpArrow))
				RotateTowards(0, 0, 1);
			if(Input.GetKeyDown(KeyCode.LeftArrow))
				RotateTowards(-1, 0, 0);
			if(Input.GetKeyDown(KeyCode.RightArrow))
				RotateTowards(1, 0, 0);
			if(Input.GetKeyDown(KeyCode.DownArrow))
				RotateTowards(0, 0, -1);
		}
		else if(Input.GetKey(KeyCode.UpArrow))
			MoveForward();
		else if(Input.GetKey(KeyCode.LeftArrow))
			MoveLeft();
		else if(Input.GetKey(KeyCode.RightArrow))
			MoveRight();
		else if(Input.GetKey(KeyCode.DownArrow))
			MoveBackward();
		else
		{
			// With no arrow held, the next press is treated as fresh input and the direction code
			// is cleared.
			differentTouch = true;
			repeat = -1;
		}
	}

	/// <summary>
	/// Reads the first touch only. A UI selection or a UIGameplayController block returns before
	/// any input is read, and gamepad-button mode goes to MobileControlsGamepad instead. Every path
	/// that reads touches ends in TreatRepeatCommand.
	/// </summary>
	public void MobileControls()
	{
		if(EventSystem.current.currentSelectedGameObject != null)
			return;

		if(UIGameplayController.Instance.BlockMobileControls)
			return;
		
		if(UserConfig.GamepadButtons)
		{
			MobileControlsGamepad();
			return;
		}

		if(Input.touchCount > 0)
		{
			swipeDetected = false;

			// A new touch squashes the body to 0.8 height as a crouch and resets the dash and
			// swipe state for this touch.
			if(Input.touches[0].phase == TouchPhase.Began)
			{
				touchBeginPosition = Input.touches[0].position;
				repeat = -1;
				touchBeginTime = Time.realtimeSinceStartup;
				LT_CrouchingId = LeanTween.scaleY(m_Body, 0.8f, 0.1f).id;
				differentTouch = true;
				m_DashPrepare = false;
				m_DashReady = false;
				hasMoved = false;
			}
			else if(Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary)
			{
				touchEndPosition = Input.touches[0].position;
				movement = Input.touches[0].deltaPosition;

				// While the finger rests without swiping, dash preparation starts 0.15 s after
				// touch begin and faces forward. The dash becomes ready m_HoldTimeForDash seconds
				// later. Confusion, slow-down, a disallowed dash or an incompatible current case
				// skip both stages.
				if(dashingAllowed && !IsConfused && !IsSlowedDown && IsDashCompatible(currentCaseType))
				{
					if(!m_DashPrepare && !hasMoved && (Time.realtimeSinceStartup > touchBeginTime + 0.15f))
					{
						m_DashPrepare = true;
						DashPreapareParticleSystem.Play();
						if(UserConfig.SoundFX)
							m_DashPrepareSource.Play();

						LT_DashRotateId = RotateTowards(0, 0, 1);
					}

					if(!hasMoved && !m_DashReady && m_DashPrepare && Time.realtimeSinceStartup > (touchBeginTime + 0.15f + m_HoldTimeForDash))
					{
						m_DashReady = true;
						DashPreapareParticleSystem.Stop();
						DashReadyParticleSystem.Play();
						DashReadyEffects.SetActive(true);
					}
				}

				// The test uses this frame's deltaPosition, not the distance from the touch start,
				// so only a fast enough stroke counts. Example: a delta of (-150, 20) normalizes
				// to about (-0.991, 0.132), giving dX 0.991 and dY 0.132; the horizontal axis wins
				// with dX > 0, so repeat = 1 (left).
				if(Mathf.Abs(movement.x) > RunningDeadZone || Mathf.Abs(movement.y) > RunningDeadZone)
				{
					swipeDetected = true;
					DashPreapareParticleSystem.Stop();
					m_DashPrepare = false;
					LT_CrouchingId = LeanTween.scaleY(m_Body, 1f, 0.1f).id;
					hasMoved = true;
					movement = movement.normalized;
					dX = Vector2.Dot(movement, mapIncline2);
					dY = Vector2.Dot(movement, mapIncline);
					absdX = Mathf.Abs(dX);
					absdY = Mathf.Abs(dY);

					// Equal magnitudes fall through to the vertical branch.
					if(absdX > absdY)
					{
						if(dX > 0)
							repeat = 1;
						else
							repeat = 2;
					}
					else
					{
						if(dY > 0)
							repeat = 3;
						else
							repeat = 4;
					}
				}
			}
			else
			if(!m_DashReady && Input.touches[0].phase == TouchPhase.Ended)
			{
				DashReadyParticleSystem.Stop();
				DashPreapareParticleSystem.Stop();

				if(!hasMoved)
				{
					// Here movement holds the last frame delta stored while the finger was down. A
					// delta inside MobileDeadZone counts as a tap, and a tap means forward.
					if(Mathf.Abs(movement.x) > MobileDeadZone || Mathf.Abs(movement.y) > MobileDeadZone)
					{
						swipeDetected = true;
						DashPreapareParticleSystem.Stop();
						m_DashPrepare = false;
						LT_CrouchingId = LeanTween.scaleY(m_Body, 1f, 0.1f).id;
						hasMoved = true;
						movement = movement.normalized;
						dX = Vector2.Dot(movement, mapIncline2);
						dY = Vector2.Dot(movement, mapIncline);
						absdX = Mathf.Abs(dX);
						absdY = Mathf.Abs(dY);

						if(absdX > absdY)
						{
							if(dX > 0)
								repeat = 1;
							else
								repeat = 2;
						}
						else
						{
							if(dY > 0)
								repeat = 3;
							else
								repeat = 4;
						}
					}
					else
					{
						repeat = 3;
					}
				}
				else
					repeat = -1;
			}
		}
		else
		{
			// A ready dash keeps its aimed direction through the frames with no touch, so
			// TreatRepeatCommand can fire it in that direction.
			if(!m_DashReady)
				repeat = -1;
			DashReadyParticleSystem.Stop();
			DashPreapareParticleSystem.Stop();
			swipeDetected = false;
		}

		TreatRepeatCommand();
	}

	/// <summary>
	/// Divides the screen into regions around the point (0.5, 0.25) in screen fractions and holds
	/// the resulting direction while the button is down. Example: a press at (0.9, 0.3) is
	/// horizontal because 0.4 &gt; 0.05, and x &gt;= 0.5 gives repeat 2; a press at (0.5, 0.2) is
	/// vertical and falls in the 0.15 to 0.25 band, giving repeat 4.
	/// </summary>
	public void MobileControlsGamepad()
	{
		// The timer started by PrepareDashGamepad is checked here. Any press clears m_DashPrepare,
		// so the dash becomes ready only while nothing is pressed.
		if(!m_DashReady && m_DashPrepare && Time.realtimeSinceStartup > (touchBeginTime + 0.15f + m_HoldTimeForDash))
		{
			m_DashReady = true;
			DashPreapareParticleSystem.Stop();
			DashReadyParticleSystem.Play();
			DashReadyEffects.SetActive(true);
			Debug.LogError("Dash Ready");
		}

		if(Input.GetMouseButton(0))
		{
			m_DashPrepare = false;
			DashPreapareParticleSystem.Stop();
			touchBeginTime = Time.realtimeSinceStartup;
			hasMoved = true;
			float xPercent = Input.mousePosition.x / Screen.width;
			float yPercent = Input.mousePosition.y / Screen.height;

			if(Mathf.Abs(xPercent - 0.5f) > Mathf.Abs(yPercent - 0.25f))
			{
				if(xPercent >= 0.5f)
					repeat = 2;
				else
					repeat = 1;
			}
			else
			{
				// Vertical presses below 0.15 of the height leave repeat unchanged, which is -1
				// right after a release.
				if(yPercent >= 0.25f)
					repeat = 3;
				else if(yPercent >= 0.15f)
					repeat = 4;
			}
		}
		else
		{
			differentTouch = true;
			repeat = -1;
			hasMoved = false;
			// Releasing also discards any buffered move.
			m_NextMovement = Vector3.zero;
		}

		TreatRepeatCommand();
	}

	/// <summary>
	/// Starts the hold timer that MobileControlsGamepad compares against 0.15 s plus
	/// m_HoldTimeForDash.
	/// </summary>
	public void PrepareDashGamepad()
	{
		m_DashPrepare = true;
		DashPreapareParticleSystem.Play();

		if(UserConfig.SoundFX)
			m_DashPrepareSource.Play();

		touchBeginTime = Time.realtimeSinceStartup;
		hasMoved = false;
	}

	/// <summary>
	/// Converts the direction code into an action. Confusion first swaps left and right. With a
	/// dash ready, a touch that is still down only re-aims the body when the code changes. Once no
	/// touch remains, the dash fires in the aimed direction, and no input means forward. Without a
	/// ready dash, the code becomes a single-step move.
	/// </summary>
	public void TreatRepeatCommand()
	{
		if(IsConfused)
		{
			switch(repeat)
			{
				case 1:
					repeat = 2;
					break;
				case 2:
					repeat = 1;
					break;
				default:
					break;
			}
		}

		// Input.touchCount still includes a touch in its Ended frame, so the dash fires one frame
		// after release.
		if(m_DashReady)
		{
			if(Input.touchCount > 0)
			{
				if(lastRepeat != repeat)
				{
					lastRepeat = repeat;
					switch(repeat)
					{
						case -1:
							break;
						case 1:
							LeanTween.cancel(LT_DashRotateId);
							LT_DashRotateId = RotateTowards(-1, 0, 0);
							break;
						case 2:
							LeanTween.cancel(LT_DashRotateId);
							LT_DashRotateId = RotateTowards(1, 0, 0);
							break;
						case 3:
							LeanTween.cancel(LT_DashRotateId);
							LT_DashRotateId = RotateTowards(0, 0, 1);
							break;
						case 4:
							LeanTween.cancel(LT_DashRotateId);
							LT_DashRotateId = RotateTowards(0, 0, -1);
							break;
						default:
							break;
					}
				}
			}
			else
			{
				DashReadyParticleSystem.Stop();
				DashPreapareParticleSystem.Stop();

				m_DashReady = false;
				LeanTween.cancel(LT_DashRotateId);
				EventManager.Instance.FireEvent(EventType.DASH);
				Debug.Log("DASHING WITH Repeat : " + repeat);
				// Code -1 dashes forward, so a ready dash that was never aimed still goes forward.
				switch(repeat)
				{
					case -1:
						DashForward();
						break;
					case 1:
						DashLeft();
						break;
					case 2:
						DashRight();
						break;
					case 3:
						DashForward();
						break;
					case 4:
						DashBackward();
						break;
					default:
						break;
				}
				// Cleared so the fired dash does not repeat as a move on the next frame.
				repeat = -1;
			}
		}
		else
		{
			switch(repeat)
			{
				case -1: // no input
					break;
				case 1: // left input
					MoveLeft();
					break;
				case 2: // right input
					MoveRight();
					break;
				case 3: // up input
					MoveForward();
					break;
				case 4:
					MoveBackward();
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// The four move and dash helpers use grid offsets in which +z is forward and -x is left.
	/// </summary>
	public void MoveForward()
	{
		Vector3 relativeMove = new Vector3(0, 0, 1);
		TryMoveToCaseRelative(relativeMove);
	}

	public void MoveBackward()
	{
		Vector3 relativeMove = new Vector3(0, 0, -1);
		TryMoveToCaseRelative(relativeMove);
	}

	public void MoveLeft()
	{
		Vector3 relativeMove = new Vector3(-1, 0, 0);
		TryMoveToCaseRelative(relativeMove);
	}

	public void MoveRight()
	{
		Vector3 relativeMove = new Vector3(1, 0, 0);
		TryMoveToCaseRelative(relativeMove);
	}

	public void DashForward()
	{
		Vector3 relativeMove = new Vector3(0, 0, 1);
		TryDashToCaseRelative(relativeMove);
	}

	public void DashBackward()
	{
		Vector3 relativeMove = new Vector3(0, 0, -1);
		TryDashToCaseRelative(relativeMove);
	}

	public void DashLeft()
	{
		Vector3 relativeMove = new Vector3(-1, 0, 0);
		TryDashToCaseRelative(relativeMove);
	}

	public void DashRight()
	{
		Vector3 relativeMove = new Vector3(1, 0, 0);
		TryDashToCaseRelative(relativeMove);
	}

	public virtual int RotateTowards(Vector3 t)
	{
		return RotateTowards(false, (int)t.x, (int)t.y, (int)t.z);
	}

	public virtual int RotateTowards(int x, int y, int z)
	{
		return RotateTowards(false, x, y, z);
	}

	/// <summary>
	/// Chooses the yaw from the offset, with z taking priority over x: (1,0,1) gives 0 and (0,0,0)
	/// gives 270. The rotation takes 0.8 of a step, or 1.5 steps when slow; with the defaults that
	/// is 0.4 s or 0.75 s. The field of detection is hidden for the turn and refreshed when it
	/// ends. The returned tween id lets callers cancel the turn.
	/// </summary>
	public virtual int RotateTowards(bool slowly, int x, int y, int z)
	{
		HideFOV();

		int rotation = 0;
		if(z > 0)
			rotation = 0;
		else if(z < 0)
			rotation = 180;
		else if(x > 0)
			rotation = 90;
		else
			rotation = 270;

		float rotationDuration;

		if(slowly)
			rotationDuration = (MovementAnimationDuration * MovementMultiplier) * 1.5f;
		else
			rotationDuration = (MovementAnimationDuration * MovementMultiplier) * 0.8f;

		return LeanTween.rotateY(m_SelfGameObject, rotation, rotationDuration).setOnComplete(delegate(object w)
		{
			UpdateFOV();
		}).id;
	}

	/// <summary>
	/// LOOK directions rotate slowly in place without moving; WAIT does nothing.
	/// </summary>
	public virtual void ApplyMovementDirection(MovementDirection movement)
	{
		switch(movement)
		{
			case MovementDirection.WAIT:
				break;
			case MovementDirection.UP:
				MoveForward();
				break;
			case MovementDirection.DOWN:
				MoveBackward();
				break;
			case MovementDirection.LEFT:
				MoveLeft();
				break;
			case MovementDirection.RIGHT:
				MoveRight();
				break;
			case MovementDirection.LOOK_UP:
				RotateTowards(true, 0, 0, 1);
				break;
			case MovementDirection.LOOK_DOWN:
				RotateTowards(true, 0, 0, -1);
				break;
			case MovementDirection.LOOK_LEFT:
				RotateTowards(true, -1, 0, 0);
				break;
			case MovementDirection.LOOK_RIGHT:
				RotateTowards(true, 1, 0, 0);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Scans cases along one axis only, with x taking priority over z and y ignored. The scan
	/// starts at offset 0 (the current case) and stops before reaching x, so x = 3 checks 0, 1 and
	/// 2 and can return at most (2,0,0). It returns the last accepted offset and stops at the first
	/// case whose type is refused or whose climb is too high. A zero x and z return Vector3.zero.
	/// </summary>
	public Vector3 GetMaxDashMovement(int x, int y, int z)
	{
		Vector3 resultMovement = Vector3.zero;

		if(x != 0)
		{
			for(int i = 0; i != x; i += x/Mathf.Abs(x))
			{
				Vector3 possibleDestination = CurrentGridCase + new Vector3(i, 0, 0);
				CaseType caseType = MapManager.Instance.GetCaseType(possibleDestination);

				if(IsCaseCompatible(caseType))
				{
					float height = MapManager.Instance.GetCaseHeight(possibleDestination);
					if(height - transform.position.y < MaxClimbHeight)
					{
						resultMovement = new Vector3(i, 0, 0);
					}
					else if(height > 990f && i != x - x/Mathf.Abs(x))
					{
						resultMovement = new Vector3(i, 0, 0);
					}
					else
					{
						return resultMovement;
					}
				}
				else
				{
					return resultMovement;
				}
			}
		}
		else if(z != 0)
		{
			for(int i = 0; i != z; i += z/Mathf.Abs(z))
			{
				Vector3 possibleDestination = CurrentGridCase + new Vector3(0, 0, i);
				CaseType caseType = MapManager.Instance.GetCaseType(possibleDestination);

				if(IsCaseCompatible(caseType))
				{
					float height = MapManager.Instance.GetCaseHeight(possibleDestination);
					if(height - transform.position.y < MaxClimbHeight)
					{
						resultMovement = new Vector3(0, 0, i);
					}
					else if(height > 990f && i != z - z/Mathf.Abs(z))
					{
						resultMovement = new Vector3(0, 0, i);
					}
					else
					{
						return resultMovement;
					}
				}
				else
				{
					return resultMovement;
				}
			}
		}

		return resultMovement;
	}

	public void TryDashToCaseRelative(Vector3 t)
	{
		TryDashToCaseRelative((int)t.x, (int)t.y, (int)t.z);
	}

	/// <summary>
	/// A zero result means no room to dash, so the blocked bump plays instead. While a tween is
	/// running, the dash direction is only buffered, and only for a fresh touch.
	/// </summary>
	public void TryDashToCaseRelative(int x, int y, int z)
	{
		Vector3 relativeMovement = GetMaxDashMovement(x * DashDistance, y, z * DashDistance);

		if(relativeMovement == Vector3.zero)
		{
			CancelMovement(x, y, z);
		}
		else
		{
			dashing = true;
			if(!LeanTween.isTweening(m_SelfGameObject))
			{
				ResultGridCase = CurrentGridCase + relativeMovement;

				// The forward distance of the dash is passed for scoring.
				PlayerControl.Instance.CheckAddScore((int)relativeMovement.z);

				// Everything on the trajectory except armored enemies receives an interaction with
				// a zero offset before the dash starts.
				List<Interactable> interactions = MapManager.Instance.GetMovablesOnTrajectory(CurrentGridCase, ResultGridCase);

				foreach(Interactable interaction in interactions)
				{
					if(interaction.ActorType == ActorType.ENEMY)
						if(interaction.GetComponent<Enemy>().m_EnemyType == EnemyType.ARMORED)
							continue;
					ApplyInteractionRelative(interaction, 0, 0, 0, CaseType.FREE);
				}
				// Ends any tween on this object before the dash movement begins.
				LeanTween.cancel(m_SelfGameObject);

				CaseType destinationCaseType = MapManager.Instance.GetCaseType(ResultGridCase);

				if(IsCaseCompatible(destinationCaseType))
				{
					float height = MapManager.Instance.GetCaseHeight(ResultGridCase);
					if(height - transform.position.y < MaxClimbHeight)
					{

						Interactable interactWith = MapManager.Instance.GetMovableOnCase(ResultGridCase);
						if(interactWith != null)
						{
							ApplyInteractionRelative(interactWith, (int)relativeMovement.x, y, (int)relativeMovement.z, destinationCaseType);
						}
						else
						{
							ApplyDashMovementRelative((int)relativeMovement.x, y, (int)relativeMovement.z, destinationCaseType);
						}
					}
					else
					{
						CancelMovement(x, y, z);
					}
				}
				else
				{
					CancelMovement(x, y, z);
				}
			}
			else
			{
				if(differentTouch)
				{
					m_NextMovement = new Vector3(x, y, z);
				}
			}
			differentTouch = false;
		}
	}

	public virtual void TryMoveToCaseRelative(Vector3 t)
	{
		TryMoveToCaseRelative((int)t.x, (int)t.y, (int)t.z);
	}

	/// <summary>
	/// Direction of the last attempted move, used to detect a direction change in the middle of a
	/// tween; it starts at -1 for both axes.
	/// </summary>
	int currentMoveX = -1, currentMoveZ = -1;

	/// <summary>
	/// While true, UpdateFOV returns without showing the field of detection.
	/// </summary>
	bool FOVisOff;

	/// <summary>
	/// Ignored once the game is over. When idle, it checks the destination's type and climb height,
	/// then interacts with whatever stands there or moves. During a tween, continuous input in a
	/// new direction cancels the current tween and retries at once. A fresh touch instead buffers
	/// the move for QueuedMovement.
	/// </summary>
	public virtual void TryMoveToCaseRelative(int x, int y, int z)
	{
		if(GameManager.Instance.GameIsOver)
			return;

		if(!LeanTween.isTweening(m_SelfGameObject))
		{
			currentMoveX = x;
			currentMoveZ = z;
			ResultGridCase = CurrentGridCase + new Vector3(x, y, z);

			CaseType destinationCaseType = MapManager.Instance.GetCaseType(ResultGridCase);
			if(IsCaseCompatible(destinationCaseType))
			{
				float height = MapManager.Instance.GetCaseHeight(ResultGridCase);
				if(height - transform.position.y < MaxClimbHeight)
				{
					Interactable interactWith = MapManager.Instance.GetMovableOnCase(ResultGridCase);
					if(interactWith != null)
					{
						ApplyInteractionRelative(interactWith, x, y, z, destinationCaseType);
					}
					else
					{
						ApplyMovementRelative(x, y, z, destinationCaseType);
					}
				}
				else
				{
					CancelMovement(x, y, z);
				}
			}
			else
			{
				CancelMovement(x, y, z);
			}
		}
		else
		{
			if((currentMoveX != x || currentMoveZ != z) && !differentTouch)
			{
				// Once the tween is cancelled, isTweening is false, so the recursive call takes
				// the idle branch.
				LeanTween.cancel(m_SelfGameObject);
				TryMoveToCaseRelative(x, y, z);
			}
			else if(differentTouch)
			{
				m_NextMovement = new Vector3(x, y, z);
			}
		}

		differentTouch = false;
	}

	public void ForceFOVOff()
	{
		ForceFOVOff(true);
	}

	/// <summary>
	/// Passing false only re-enables updates; the field stays hidden until the next UpdateFOV.
	/// </summary>
	public void ForceFOVOff(bool state)
	{
		FOVisOff = state;

		if(state)
			HideFOV();
	}

	public void TryTeleportToCaseRelative(Vector3 t)
	{
		TryTeleportToCaseRelative((int)t.x, (int)t.y, (int)t.z);
	}

	/// <summary>
	/// Unlike walking, no height check is made. The body shrinks to zero over half a path step, and
	/// only then does the jump or interaction happen. The occupant of the destination is looked up
	/// before the shrink starts.
	/// </summary>
	public virtual void TryTeleportToCaseRelative(int x, int y, int z)
	{
		Vector3 relativeMovement = new Vector3(x, y, z);

		ResultGridCase = CurrentGridCase + relativeMovement;
		CaseType destinationCaseType = MapManager.Instance.GetCaseType(ResultGridCase);

		if(IsCaseCompatible(destinationCaseType))
		{
			HideFOV();

			FXManager.Instance.PlayTeleportStartParticles(transform.position);
			CancelIdle();

			Interactable interactWith = MapManager.Instance.GetMovableOnCase(ResultGridCase);

			ltBodyid = LeanTween.scale(m_Body, Vector3.zero, TimeBetweenPathSteps / 2f).setOnComplete(delegate(object w)
			{
				if(interactWith != null)
				{
					ApplyInteractionTeleportRelative(interactWith, (int)relativeMovement.x, (int)relativeMovement.y, (int)relativeMovement.z, destinationCaseType);
				}
				else
				{
					ApplyTeleportRelative((int)relativeMovement.x, (int)relativeMovement.y, (int)relativeMovement.z, destinationCaseType);
				}
			}).id;
		}
		else
		{
			Debug.Log("CANCELING INCOMPATIBLE CASE : " + destinationCaseType.ToString());
			CancelMovement(x, y, z);
		}

		differentTouch = false;
	}

	/// <summary>
	/// Same climb rule as the inline checks, measured from the object's current y.
	/// GetReachableNodes uses it for path search.
	/// </summary>
	public virtual bool IsHeightCompatible(float height)
	{
		if(height - transform.position.y < MaxClimbHeight)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Empty hook called when a move chain ends, when a bump returns, and after a teleport.
	/// </summary>
	public virtual void SendMovementEvent()
	{

	}

	/// <summary>
	/// True from one move's start until 0.1 s past its duration, when running is allowed. A move
	/// inside that window counts as running: a single tween with no pause before QueuedMovement.
	/// With the defaults the window is 0.6 s.
	/// </summary>
	bool repeatingMovement = false;
	public void ApplyDashMovementRelative(int x, int y, int z, CaseType destinationCaseType)
	{
		// Dash counterpart of ApplyMovementRelative, with the same tween chain. It also plays the
		// dash sound and passes the dashing flag to the animation, and its repeat window depends
		// on dashingAllowed instead of runningAllowed.
		CancelInvoke("CancelRepeating");
		RotateTowards(x, y, z);
		Vector3 destinationGridCase = CurrentGridCase + new Vector3(x, y, z);
		m_NextMovement = Vector3.zero;
		float height = MapManager.Instance.GetCaseHeight(destinationGridCase);
		Vector3 destinationWorldSpaceHeight = GridElement.GetRealWorldPositionFromGridCase(destinationGridCase);
		destinationWorldSpaceHeight = new Vector3(destinationWorldSpaceHeight.x, height, destinationWorldSpaceHeight.z);
		float fallHeight = Mathf.Max(1, (transform.position.y - height)/GridElement.CaseScale.y);
		SoundManager.Instance.Play(m_Dash);
		inMotion = true;
		if(!repeatingMovement)
		{
			LeanTween.move(m_SelfGameObject, destinationWorldSpaceHeight, MovementAnimationDuration
			               * MovementMultiplier
			               * fallHeight
			               * 0.8f)
				.setOnComplete(delegate(object part2)
					{
						LeanTween.move(m_SelfGameObject, transform.position, MovementAnimationDuration
						               * MovementMultiplier
						               * fallHeight * 0.2f)
							.setOnComplete(QueuedMovement);
					});

			PlayMovementAnimation(x, y, z, destinationCaseType, false, true);
		}
		else
		{
			LeanTween.move(m_SelfGameObject, destinationWorldSpaceHeight, MovementAnimationDuration
			               * MovementMultiplier
			               * fallHeight
			               * 0.8f)
				.setOnComplete(QueuedMovement);

			PlayMovementAnimation(x, y, z, destinationCaseType, true, true);
		}

		if(OnMovableAboutToMove != null)
			OnMovableAboutToMove(destinationWorldSpaceHeight, MovementAnimationDuration
			                     * MovementMultiplier
			                     * fallHeight);

		if(dashingAllowed)
			repeatingMovement = true;

		Invoke("CancelRepeating", MovementAnimationDuration * MovementMultiplier + 0.1f);
	}

	/// <summary>
	/// Rotates toward the step, then tweens to the destination case at that case's height and
	/// finishes in QueuedMovement. The old repeat-window timer is cancelled first, so each new move
	/// restarts the window.
	/// </summary>
	public virtual void ApplyMovementRelative(int x, int y, int z, CaseType destinationCaseType)
	{
		CancelInvoke("CancelRepeating");
		RotateTowards(x, y, z);
		Vector3 destinationGridCase = CurrentGridCase + new Vector3(x, y, z);
		m_NextMovement = Vector3.zero;
		float height = MapManager.Instance.GetCaseHeight(destinationGridCase);
		Vector3 destinationWorldSpaceHeight = GridElement.GetRealWorldPositionFromGridCase(destinationGridCase);
		destinationWorldSpaceHeight = new Vector3(destinationWorldSpaceHeight.x, height, destinationWorldSpaceHeight.z);
		// Number of case heights dropped, never below 1. Dropping from y 6 to 0 with CaseScale.y 2
		// gives 3, so the tween lasts 0.5 * 1 * 3 * 0.8 = 1.2 s. Climbing gives a negative value,
		// which becomes 1.
		float fallHeight = Mathf.Max(1, (transform.position.y - height)/GridElement.CaseScale.y);
		inMotion = true;
		if(!repeatingMovement)
		{
			LeanTween.move(m_SelfGameObject, destinationWorldSpaceHeight, MovementAnimationDuration
			               * MovementMultiplier
			               * fallHeight
			               * 0.8f)
				.setOnComplete(delegate(object part2)
					{
						// transform.position is read when the first tween completes, so this tween
						// holds still for the remaining 20% as a pause before QueuedMovement.
						LeanTween.move(m_SelfGameObject, transform.position, MovementAnimationDuration
						               * MovementMultiplier
						               * fallHeight * 0.2f)
							.setOnComplete(QueuedMovement);
					});
			
			PlayMovementAnimation(x, y, z, destinationCaseType, false);
		}
		else
		{
			running = true;
			LeanTween.move(m_SelfGameObject, destinationWorldSpaceHeight, MovementAnimationDuration
			               * MovementMultiplier
			               * fallHeight
			               * 0.8f)
				.setOnComplete(QueuedMovement);
			
			PlayMovementAnimation(x, y, z, destinationCaseType, true);
		}

		if(OnMovableAboutToMove != null)
			OnMovableAboutToMove(destinationWorldSpaceHeight, MovementAnimationDuration
			                     * MovementMultiplier
			                     * fallHeight);

		if(runningAllowed)
			repeatingMovement = true;
		
		Invoke("CancelRepeating", MovementAnimationDuration * MovementMultiplier + 0.1f);
	}

	/// <summary>
	/// Snaps to the destination, grows the body back to full scale over half a path step, and
	/// resumes idling. Any leftover body tween is cancelled first.
	/// </summary>
	public void ApplyTeleportRelative(int x, int y, int z, CaseType destinationCaseType)
	{
		Vector3 destinationGridCase = CurrentGridCase + new Vector3(x, y, z);
		m_NextMovement = Vector3.zero;
		float height = MapManager.Instance.GetCaseHeight(destinationGridCase);
		Vector3 destinationWorldSpaceHeight = GridElement.GetRealWorldPositionFromGridCase(destinationGridCase);
		destinationWorldSpaceHeight = new Vector3(destinationWorldSpaceHeight.x, height, destinationWorldSpaceHeight.z);
		transform.position = destinationWorldSpaceHeight;

		if(ltBodyid != -1)
			LeanTween.cancel(ltBodyid);

		FXManager.Instance.PlayTeleportEndParticles(transform.position);
		ltBodyid = LeanTween.scale(m_Body, Vector3.one, TimeBetweenPathSteps / 2f).setOnComplete(delegate(object w)
		{
			StartIdle();
		}).id;

		SendMovementEvent();

		if(OnMovableAboutToMove != null)
			OnMovableAboutToMove(destinationWorldSpaceHeight, 0f);
	}

	public void CancelRepeating()
	{
		repeatingMovement = false;
	}
		
	public void CancelMovement(int x, int y, int z)
	{
		CancelMovement(x, y, z, false);
	}

	/// <summary>
	/// Bumps halfway toward the refused case, raised by MovementJumpHeight, and ping-pongs back
	/// over two halves of a step. The character still turns to face the refused direction. From
	/// case (0,0,0) toward (1,0,0) the peak is at the world midpoint of the two cases. silence
	/// suppresses the cancel sound.
	/// </summary>
	public void CancelMovement(int x, int y, int z, bool silence)
	{
		LeanTween.scaleY(m_Body, 1, 0.2f);
		RotateTowards(x, y, z);
		Vector3 destinationGridCase = CurrentGridCase + new Vector3(x, y, z);
		m_NextMovement = Vector3.zero;
		float height = transform.position.y + MovementJumpHeight;
		Vector3 destinationWorldSpaceHeight = (GridElement.GetRealWorldPositionFromGridCase(CurrentGridCase) + GridElement.GetRealWorldPositionFromGridCase(destinationGridCase)) / 2f;
		destinationWorldSpaceHeight = new Vector3(destinationWorldSpaceHeight.x, height, destinationWorldSpaceHeight.z);
		LeanTween.move(m_SelfGameObject, destinationWorldSpaceHeight, MovementAnimationDuration * MovementMultiplier / 2f).setLoopPingPong(1).setOnComplete(SendMovementEvent);
		if(!silence)
			SoundManager.Instance.Play(m_CancelMovement);
	}

	/// <summary>
	/// End-of-move callback. It runs the buffered move if there is one, or clears the motion flags.
	/// When running is disallowed, the buffer is discarded so moves cannot chain.
	/// </summary>
	public void QueuedMovement()
	{
		SendMovementEvent();
		UpdateFOV();
		if(!runningAllowed)
			m_NextMovement = Vector3.zero;
		if(m_NextMovement != Vector3.zero)
		{
			TryMoveToCaseRelative(m_NextMovement);
		}
		else
		{
			ResetMotionState();
		}
	}

	public void ResetMotionState()
	{
		inMotion = false;
		running = false;
		dashing = false;
	}

	public virtual void ApplyInteractionRelative(Interactable interaction, int x, int y, int z, CaseType _destinationCaseType)
	{
	}

	public virtual void ApplyInteractionTeleportRelative(Interactable interaction, int x, int y, int z, CaseType _destinationCaseType)
	{
	}

	/// <summary>
	/// The base implementation refuses every case type, so every move and teleport is cancelled
	/// unless a subclass overrides this.
	/// </summary>
	public virtual bool IsCaseCompatible(CaseType caseType)
	{
		Debug.LogError("THIS FUNCTION MUST BE OVERRIDEN");
		return false;
	}

	/// <summary>
	/// Dash preparation is allowed only while standing on a FREE or HIDING_SPOT case.
	/// </summary>
	public virtual bool IsDashCompatible(CaseType t)
	{
		if(t == CaseType.FREE || t == CaseType.HIDING_SPOT)
			return true;

		return false;
	}

	public virtual bool IsMoving()
	{
		return inMotion;
	}

	public virtual bool IsRunning()
	{
		return running;
	}

	public virtual bool IsDashing()
	{
		return dashing;
	}

	public void AllowMovements()
	{
		motionAllowed = true;
	}

	public void PreventMovements()
	{
		motionAllowed = false;
	}

	public void AllowRunning()
	{
		runningAllowed = true;
	}

	public void PreventRunning()
	{
		runningAllowed = false;
	}

	public void AllowDashing()
	{
		dashingAllowed = true;
	}

	public void PreventDashing()
	{
		dashingAllowed = false;
	}

	public void HideFOV()
	{
		if(m_FieldOfDetection != null)
			m_FieldOfDetection.HideSelfAndChildren();
	}

	public void UpdateFOV()
	{
		UpdateFOV(false);
	}

	/// <summary>
	/// Shows the field of detection only for objects within MAXIMUM_DEPTH_OF_FIELD_CASES ahead of
	/// the player along z, unless forced.
	/// </summary>
	public void UpdateFOV(bool forceUpdate)
	{
		if(FOVisOff)
			return;

		if(m_FieldOfDetection != null && m_FieldOfDetection.enabled)
		{
			fovGridCase = CurrentGridCase;

			if(forceUpdate)
			{
				m_FieldOfDetection.TryShowSelfAndChildren(transform.position.y, (int)fovGridCase.x, (int)fovGridCase.y, (int)fovGridCase.z);
			}
			else if(fovGridCase.z < PlayerControl.CachedGridCase.z + MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES)
			{
				m_FieldOfDetection.TryShowSelfAndChildren(transform.position.y, (int)fovGridCase.x, (int)fovGridCase.y, (int)fovGridCase.z);
			}

			// Once the player is more than 50 cases ahead, the object stops its tweens, idle,
			// movement subscriptions and scheduled path calls.
			if(PlayerControl.CachedGridCase.z > fovGridCase.z + 50)
			{
				LeanTween.cancel(m_SelfGameObject);
				LeanTween.cancel(m_Body);
				CancelIdle();
				PlayerClone.OnCloneMovement -= UpdateFOV;
				PlayerControl.OnPlayerMovement -= UpdateFOV;
				CancelInvoke("MoveToNextPathStep");
				CancelInvoke("UpdateFOV");
				CancelInvoke("ArrivedAtCurrentDestination");
			}
		}
	}

	/// <summary>
	/// Returns the body, head and arms to neutral rotation over 0.4 of a step. It resets the arm
	/// ids so the next run raises the arms again; idle restarts only when a costume is set.
	/// </summary>
	public void SettleAnimation()
	{
		LeanTween.rotateLocal(m_Body, new Vector3(0, 0, 0), MovementAnimationDuration * MovementMultiplier * 0.4f);

		if(m_Costume != null)
		{
			if(m_Costume.m_Head != null)
				LeanTween.rotateLocal(m_Costume.m_Head, new Vector3(0, 0, 0), MovementAnimationDuration * MovementMultiplier * 0.4f);


			if(ltArmLid != -1)
				LeanTween.cancel(ltArmLid);

			if(ltArmRid != -1)
				LeanTween.cancel(ltArmRid);

			ltArmLid = -1;

			LeanTween.rotateLocal(m_Costume.m_Arm_L, new Vector3(0, 0, 0), MovementAnimationDuration * MovementMultiplier * 0.4f);

			ltArmRid = -1;

			LeanTween.rotateLocal(m_Costume.m_Arm_R, new Vector3(0, 0, 0), MovementAnimationDuration * MovementMultiplier * 0.4f);

			StartIdle();
		}
	}

	/// <summary>
	/// Idle starts after a random 0.1 to 2 s and repeats every 2 to 3 s. Each IdleAnim cycle takes
	/// 1 s down to 0.9 height and 1 s back; IdleDeath does the same on the z scale.
	/// </summary>
	public void StartIdle()
	{
		CancelInvoke("IdleAnim");
		CancelInvoke("IdleDeath");
		InvokeRepeating("IdleAnim", Random.Range(0.1f, 2f), Random.Range(2f, 3f));
	}

	public void StartIdleDeath()
	{
		CancelInvoke("IdleAnim");
		CancelInvoke("IdleDeath");
		InvokeRepeating("IdleDeath", Random.Range(0.1f, 2f), Random.Range(2f, 3f));
	}

	public virtual void IdleAnim()
	{
		if(ltIdleAnim != -1)
			LeanTween.cancel(ltIdleAnim);

		ltIdleAnim = LeanTween.scaleY(m_Body, 0.9f, 1).setEase(LeanTweenType.easeInOutCubic).setOnComplete(delegate(object w)
		{
			ltIdleAnim = LeanTween.scaleY(m_Body, 1f, 1).setEase(LeanTweenType.easeInOutCubic).id;
		}).id;
	}

	public void IdleDeath()
	{
		if(ltIdleAnim != -1)
			LeanTween.cancel(ltIdleAnim);

		ltIdleAnim = LeanTween.scaleZ(m_Body, 0.9f, 1).setEase(LeanTweenType.easeInOutCubic).setOnComplete(delegate(object w)
		{
			ltIdleAnim = LeanTween.scaleZ(m_Body, 1f, 1).setEase(LeanTweenType.easeInOutCubic).id;
		}).id;
	}

	/// <summary>
	/// Also forces the body back to unit scale, cutting short any squash in progress.
	/// </summary>
	public void CancelIdle()
	{
		if(ltIdleAnim != -1)
			LeanTween.cancel(ltIdleAnim);

		CancelInvoke("IdleAnim");
		m_Body.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Tween ids for the stored tweens; -1 means no tween is recorded.
	/// </summary>
	protected int ltIdleAnim = -1;
	protected int ltArmLid = -1;
	protected int ltArmRid = -1;
	protected int ltBodyid = -1;

	public virtual void PlayMovementAnimation(int x, int y, int z, CaseType destinationCaseType, bool running)
	{
		PlayMovementAnimation(x, y, z, destinationCaseType, running, false);
	}
	/// <summary>
	/// Runs the step animation for the destination case type. Running leans the body forward and
	/// raises the arms, then schedules SettleAnimation. The case branch then picks a hop, a dash
	/// squash, a bush effect or a water transition. currentCaseType is updated only at the end, so
	/// the branches compare against the case being left.
	/// </summary>
	public virtual void PlayMovementAnimation(int x, int y, int z, CaseType destinationCaseType, bool running, bool dashing)
	{
		CancelIdle();

		if(running)
		{
			if(ltBodyid != -1)
				LeanTween.cancel(ltBodyid);
			
			ltBodyid = LeanTween.rotateLocal(m_Body, new Vector3(25, 0, 0), MovementAnimationDuration * MovementMultiplier * 0.4f).id;

			if(m_Costume != null)
			{
				if(m_Costume.m_Head != null)
					LeanTween.rotateLocal(m_Costume.m_Head, new Vector3(-25, 0, 0), MovementAnimationDuration * MovementMultiplier * 0.4f);
				if(ltArmLid == -1 && m_Costume.m_Arm_L != null)
					ltArmLid = LeanTween.rotateLocal(m_Costume.m_Arm_L, new Vector3(75, 0, 0), MovementAnimationDuration * MovementMultiplier * 0.4f).id;
				if(ltArmRid == -1 && m_Costume.m_Arm_R != null)
					ltArmRid = LeanTween.rotateLocal(m_Costume.m_Arm_R, new Vector3(75, 0, 0), MovementAnimationDuration * MovementMultiplier * 0.4f).id;
			}

			CancelInvoke("SettleAnimation");

			if(running)
				Invoke("SettleAnimation", MovementAnimationDuration * MovementMultiplier * 1.1f);
			else
				Invoke("SettleAnimation", MovementAnimationDuration * MovementMultiplier * 1);
		}

		// Pending water transitions from an earlier step are cancelled so they cannot fire after
		// leaving or re-entering water.
		CancelInvoke("Dive");
		CancelInvoke("BecomeSubmerged");

		switch(destinationCaseType)
		{
			case CaseType.OBSTACLE:
				break;
			case CaseType.LOW_OBSTACLE:
				break;
			case CaseType.BREAKABLE:
			case CaseType.FREE:
				if(TubaGO != null)
					TubaGO.SetActive(false);
				// Leaving water uses a full-height hop and resets WaterState only when the hop
				// lands.
				if(currentCaseType == CaseType.WATER || currentCaseType == CaseType.WATER_HIDING_SPOT)
				{
					if(running)
						SoundManager.Instance.Play(m_RunMovement);
					else
						SoundManager.Instance.Play(m_StartMovementFromGround);
					
					LeanTween.scaleY(m_Body, 1.05f, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);
					LeanTween.moveLocalY(m_Body, MovementJumpHeight, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeOutCubic).setOnComplete(delegate(object part2)
						{
							LeanTween.scaleY(m_Body, 1, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);
							LeanTween.moveLocalY(m_Body, 0, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete(delegate(object part3)
								{
									if(GroundWalkingParticleSystem != null)
									{
										GroundWalkingParticleSystem.Play();
									}
									StartIdle();
									WaterState = MovableState.NORMAL;
									SoundManager.Instance.Play(m_EndMovementOnGround);
								});
						});
				}
				else
				{
					WaterState = MovableState.NORMAL;
					// The dash squashes the body flat for 80% of the step duration and then
					// restores it.
					if(dashing)
					{
						LeanTween.scaleY(m_Body, 0, MovementAnimationDuration * MovementMultiplier * 0.2f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(delegate(object part2)
							{
								LeanTween.scaleY(m_Body, 0f, MovementAnimationDuration
								                 * MovementMultiplier
								                 * 0.6f)
									.setOnComplete(delegate(object part3)
										{
											LeanTween.scaleY(m_Body, 1, MovementAnimationDuration * MovementMultiplier * 0.2f);
											StartIdle();
										});
							});
					}
					else
					{
						if(running)
							SoundManager.Instance.Play(m_RunMovement);
						else
							SoundManager.Instance.Play(m_StartMovementFromGround);
						
						if(running)
						{
								
							LeanTween.scaleY(m_Body, 1.05f, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);
							LeanTween.moveLocalY(m_Body, MovementJumpHeight / 3f, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeOutCubic).setOnComplete(delegate(object part1)
								{
									LeanTween.scaleY(m_Body, 1, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);
									LeanTween.moveLocalY(m_Body, 0, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete(delegate(object part2)
										{
											if(GroundWalkingParticleSystem != null)
											{
												GroundWalkingParticleSystem.Play();
											}
											StartIdle();
											SoundManager.Instance.Play(m_EndMovementOnGround);
										});
								});
						}
						else
						{
							if(m_Body != null)
								LeanTween.scaleY(m_Body, 1.25f, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);
							LeanTween.moveLocalY(m_Body, MovementJumpHeight, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeOutCubic).setOnComplete(delegate(object part1)
							{
								LeanTween.scaleY(m_Body, 1, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);
								SoundManager.Instance.Play(m_EndMovementOnGround);
								LeanTween.moveLocalY(m_Body, 0, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete(delegate(object part2)
								{
									if(GroundWalkingParticleSystem != null)
									{
										GroundWalkingParticleSystem.Play();
									}
									StartIdle();
									LeanTween.scaleY(m_Body, 0.9f, MovementAnimationDuration * MovementMultiplier * 0.1f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(delegate(object part3)
										{
											LeanTween.scaleY(m_Body, 1, MovementAnimationDuration * MovementMultiplier * 0.1f).setEase(LeanTweenType.easeInOutCubic);
										});
								});
							});
						}
					}
				}
				break;
			case CaseType.HIDING_SPOT:
				SoundManager.Instance.Play(m_MovementInBush);
				FXManager.Instance.PlayBushParticles(transform.position);
				break;
			case CaseType.WATER:
			case CaseType.WATER_HIDING_SPOT:
				switch(WaterState)
				{
					// The first step into water hops in and submerges after one step duration plus
					// 0.1 s.
					case MovableState.NORMAL:
						if(m_Body != null)
						{
							SoundManager.Instance.Play(m_StartMovementFromWater);
							if(running)
							{
								LeanTween.moveLocalY(m_Body, MovementJumpHeight, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeOutCubic).setOnComplete(delegate(object part2)
									{
										LeanTween.moveLocalY(m_Body, 0, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete(delegate(object part3)
											{
												if(WaterWalkingParticleSystem != null)
												{
													WaterWalkingParticleSystem.Play();
												}

												SoundManager.Instance.Play(m_EndMovementOnWater);
											});
									});
							}
							else
							{
								LeanTween.moveLocalY(m_Body, MovementJumpHeight, MovementAnimationDuration * MovementMultiplier * 0.5f).setEase(LeanTweenType.easeOutCubic).setOnComplete(delegate(object part2)
									{
										LeanTween.moveLocalY(m_Body, 0, MovementAnimationDuration * MovementMultiplier * 0.5f).setEase(LeanTweenType.easeInCubic).setOnComplete(delegate(object part3)
											{
												if(WaterWalkingParticleSystem != null)
												{
													WaterWalkingParticleSystem.Play();
												}

												SoundManager.Instance.Play(m_EndMovementOnWater);
											});
									});
							}
						}
						Invoke("BecomeSubmerged", MovementAnimationDuration * MovementMultiplier + 0.1f);
						break;
					case MovableState.SUBMERGED:
						Invoke("Dive", TimeBeforeDiving);
						SoundManager.Instance.Play(m_Swimming);
						break;
					// Moving while hidden surfaces to submerged; BecomeSubmerged then schedules
					// the next dive.
					case MovableState.HIDDEN:
						BecomeSubmerged();
						SoundManager.Instance.Play(m_Swimming);
						break;
					default:
						break;
				}
				break;
			default:
				break;
		}
		currentCaseType = destinationCaseType;
		UpdateFOV();
	}

	/// <summary>
	/// The submerge sound is skipped when coming up from hidden. The body drops to
	/// YOffsetWhenSubmerged, and Dive follows after TimeBeforeDiving.
	/// </summary>
	public void BecomeSubmerged()
	{
		if(WaterState != MovableState.HIDDEN)
			SoundManager.Instance.Play(m_Submerge);

		WaterState = MovableState.SUBMERGED;
		if(m_Body != null)
		{
			LeanTween.moveLocalY(m_Body, YOffsetWhenSubmerged, 0.1f).setEase(LeanTweenType.easeOutBounce);
		}
		Invoke("Dive", TimeBeforeDiving);
		if(TubaGO != null)
			TubaGO.SetActive(false);
		CancelIdle();
	}

	/// <summary>
	/// Sinks the body to YOffsetWhenHidden and resumes idle; the underwater event fires only for
	/// the player.
	/// </summary>
	public void Dive()
	{
		if(TubaGO != null)
			TubaGO.SetActive(true);
		WaterState = MovableState.HIDDEN;
		if(m_Body != null)
		{
			LeanTween.moveLocalY(m_Body, YOffsetWhenHidden, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		}
		SoundManager.Instance.Play(m_Diving);
		if(this is PlayerControl)
			EventManager.Instance.FireEvent(EventType.UNDERWATER);
		StartIdle();
	}

	public List<PathNode> FindPathTo(Vector3 t)
	{
		return FindPathTo((int)t.x, (int)t.y, (int)t.z);
	}

	/// <summary>
	/// Builds a start node on the current case that carries the destination for its heuristic. The
	/// search returns null when start and destination match or when no path is found.
	/// </summary>
	public virtual List<PathNode> FindPathTo(int x, int y, int z)
	{
		List<PathNode> open = new List<PathNode>();
		List<PathNode> closed = new List<PathNode>();
		PathNode destination = new PathNode(null, x, y, z, null);
		PathNode startNode = new PathNode(null, (int)CurrentGridCase.x, (int)CurrentGridCase.y, (int)CurrentGridCase.z, destination);
		if(destination == startNode)
		{
			return null;
		}
		open.Add(startNode);
		return _findPathTo(open, closed, destination);
	}

	/// <summary>
	/// Expands one node per recursive call, so the recursion depth equals the number of nodes
	/// expanded. It takes the open node with the lowest CostToReach, and the earliest node wins a
	/// tie. Neighbours costing more than 300 are dropped, which bounds the search. An open node
	/// reached more cheaply gets the current node as parent and its G plus 10.
	/// </summary>
	protected List<PathNode> _findPathTo(List<PathNode> open, List<PathNode> closed, PathNode destination)
	{
		if(open.Count == 0)
		{
			Debug.LogError(name + " NO PATH FOUND ");
			return null;
		}

		PathNode nextNodeToProcess = open[0];
		for(int i = 0; i < open.Count; i++)
		{
			if(open[i].CostToReach < nextNodeToProcess.CostToReach)
				nextNodeToProcess = open[i];
		}

		closed.Add(nextNodeToProcess);
		open.Remove(nextNodeToProcess);
		if(nextNodeToProcess.Equals(destination))
		{
			return nextNodeToProcess.GetFullPathFromNode();
		}

		List<PathNode> reachableNeighbors = GetReachableNodes(nextNodeToProcess);

		foreach(PathNode neighbor in reachableNeighbors)
		{
			if(closed.Contains(neighbor))
				continue;
			if(neighbor.CostToReach > 300)
				continue;
			if(!open.Contains(neighbor))
				open.Add(neighbor);
			else
			{
				PathNode nodeToProcess = null;
				for(int i = 0; i < open.Count; i++)
				{
					if(open[i].Equals(neighbor))
					{
						nodeToProcess = open[i];
					}
				}
				if(nodeToProcess == null)
					Debug.LogError("Error : couldn't find PathNode in open list");
				if(nodeToProcess.G_MovementCost > neighbor.G_MovementCost)
				{
					nodeToProcess.Parent = nextNodeToProcess;
					nodeToProcess.G_MovementCost = nextNodeToProcess.G_MovementCost + 10;
					nodeToProcess.CostToReach = nodeToProcess.G_MovementCost + nodeToProcess.H_HeuristicCost;
				}
			}
		}

		return _findPathTo(open, closed, destination);
	}

	/// <summary>
	/// Checks the four side neighbours in the order +x, -x, +z, -z at the same y. Height is judged
	/// against the object's current y, not the height of the node being expanded.
	/// </summary>
	protected List<PathNode> GetReachableNodes(PathNode fromThisNode)
	{
		List<PathNode> resultList = new List<PathNode>();

		CaseType destinationCaseType = MapManager.Instance.GetCaseType(fromThisNode.X + 1, fromThisNode.Y, fromThisNode.Z);
		float destinationCaseHeight = MapManager.Instance.GetCaseHeight(fromThisNode.X + 1, fromThisNode.Y, fromThisNode.Z);
		if(IsCaseCompatible(destinationCaseType) && IsHeightCompatible(destinationCaseHeight))
		{
			resultList.Add(new PathNode(fromThisNode, fromThisNode.X + 1, fromThisNode.Y, fromThisNode.Z, fromThisNode.Destination));
		}
		destinationCaseType = MapManager.Instance.GetCaseType(fromThisNode.X - 1, fromThisNode.Y, fromThisNode.Z);
		destinationCaseHeight = MapManager.Instance.GetCaseHeight(fromThisNode.X - 1, fromThisNode.Y, fromThisNode.Z);
		if(IsCaseCompatible(destinationCaseType) && IsHeightCompatible(destinationCaseHeight))
		{
			resultList.Add(new PathNode(fromThisNode, fromThisNode.X - 1, fromThisNode.Y, fromThisNode.Z, fromThisNode.Destination));
		}
		destinationCaseType = MapManager.Instance.GetCaseType(fromThisNode.X, fromThisNode.Y, fromThisNode.Z + 1);
		destinationCaseHeight = MapManager.Instance.GetCaseHeight(fromThisNode.X, fromThisNode.Y, fromThisNode.Z + 1);
		if(IsCaseCompatible(destinationCaseType) && IsHeightCompatible(destinationCaseHeight))
		{
			resultList.Add(new PathNode(fromThisNode, fromThisNode.X, fromThisNode.Y, fromThisNode.Z + 1, fromThisNode.Destination));
		}
		destinationCaseType = MapManager.Instance.GetCaseType(fromThisNode.X, fromThisNode.Y, fromThisNode.Z - 1);
		destinationCaseHeight = MapManager.Instance.GetCaseHeight(fromThisNode.X, fromThisNode.Y, fromThisNode.Z - 1);
		if(IsCaseCompatible(destinationCaseType) && IsHeightCompatible(destinationCaseHeight))
		{
			resultList.Add(new PathNode(fromThisNode, fromThisNode.X, fromThisNode.Y, fromThisNode.Z - 1, fromThisNode.Destination));
		}

		return resultList;
	}

	/// <summary>
	/// Paths to DEBUG_DestinationCase and starts stepping along the path.
	/// </summary>
	public void MoveAlongPath()
	{
		m_MainPath = FindPathTo(DEBUG_DestinationCase);
		MoveToNextPathStep();
	}

	public Vector3 DEBUG_DestinationCase;
	/// <summary>
	/// While the object is farther ahead than the player's depth-of-field range, this only
	/// reschedules itself. Otherwise it consumes one node per call: a node on the current case only
	/// turns toward the following node, and any other node is attempted as a move. The next call is
	/// scheduled whether or not the move succeeded. An empty or null path ends in
	/// ArrivedAtCurrentDestination.
	/// </summary>
	public virtual void MoveToNextPathStep()
	{
		if(transform.position.z * GridElement.CaseScaleInv.z > PlayerControl.CachedGridCase.z + MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES)
		{
			Invoke("MoveToNextPathStep", TimeBetweenPathSteps * MovementMultiplier);
		}
		else
		{
			if(m_MainPath != null && m_MainPath.Count > 0)
			{
				PathNode nextStep = m_MainPath[0];
				Vector3 relativeMovement = new Vector3(nextStep.X - CurrentGridCase.x, nextStep.Y - CurrentGridCase.y, nextStep.Z - CurrentGridCase.z);
				if((int)relativeMovement.x == 0 && (int)relativeMovement.z == 0)
				{
					if(m_MainPath.Count > 1)
					{
						nextStep = m_MainPath[1];
						relativeMovement = new Vector3(nextStep.X - CurrentGridCase.x, nextStep.Y - CurrentGridCase.y, nextStep.Z - CurrentGridCase.z);
						RotateTowards(relativeMovement);
					}
				}
				else
				{
					TryMoveToCaseRelative(relativeMovement);
				}
				m_MainPath.RemoveAt(0);

				Invoke("MoveToNextPathStep", TimeBetweenPathSteps * MovementMultiplier);
			}
			else
				ArrivedAtCurrentDestination();
		}
	}

	public virtual void ArrivedAtCurrentDestination()
	{
		Debug.LogWarning("You should override this function.");
	}

	public bool IsConfused
	{
		get { return m_IsConfused; }
	}

	/// <summary>
	/// Pops the effect in from zero scale. While confused, TreatRepeatCommand swaps left and right,
	/// and dash preparation is blocked.
	/// </summary>
	public void StartConfusion()
	{
		m_IsConfused = true;
		m_ConfusedEffectGO.SetActive(true);
		m_ConfusedEffectGO.transform.localScale = Vector3.zero;
		LeanTween.scale(m_ConfusedEffectGO, Vector3.one, 0.5f);
	}

	public void StopConfusion()
	{
		m_IsConfused = false;
		LeanTween.scale(m_ConfusedEffectGO, Vector3.zero, 0.5f).setOnComplete(delegate(object w)
		{
			m_ConfusedEffectGO.SetActive(false);
		});
	}

	public bool IsSlowedDown
	{
		get { return m_IsSlowedDown; }
	}

	/// <summary>
	/// Sets the base multiplier to 3, tripling every duration; stopping sets it back to 1.
	/// </summary>
	public void StartSlowDown()
	{
		m_IsSlowedDown = true;
		m_MovementMultiplier = 3;
		m_SlowedDownEffectGO.SetActive(true);
		m_SlowedDownEffectGO.transform.localScale = Vector3.zero;
		LeanTween.scale(m_SlowedDownEffectGO, Vector3.one, 0.5f);
	}

	public void StopSlowDown()
	{
		m_IsSlowedDown = false;
		m_MovementMultiplier = 1;
		LeanTween.scale(m_SlowedDownEffectGO, Vector3.zero, 0.5f).setOnComplete(delegate(object w)
		{
			m_SlowedDownEffectGO.SetActive(false);
		});
	}

	public bool IsBurning
	{
		get { return m_IsBurning; }
	}

	/// <summary>
	/// Only sets the flag and shows the effect; nothing shown here reads the flag.
	/// </summary>
	public void StartBurning()
	{
		m_IsBurning = true;
		m_BurningEffectGO.SetActive(true);
		m_BurningEffectGO.transform.localScale = Vector3.zero;
		LeanTween.scale(m_BurningEffectGO, Vector3.one, 0.5f);
	}

	public void StopBurning()
	{
		m_IsBurning = false;
		LeanTween.scale(m_BurningEffectGO, Vector3.zero, 0.5f).setOnComplete(delegate(object w)
		{
			m_BurningEffectGO.SetActive(false);
		});
	}
}
