/*
 * Moves this object sideways between lanes in response to arrow keys, swipes from SwipeManager, or
 * TapLeft and TapRight calls. Input handlers only set flags, and Update acts on them once per
 * frame, clears them, and then places the object from CurrentLaneIndex. A lane change plays a
 * random clip, sets an animator bool and raises OnMoveLeft or OnMoveRight with the new index.
 */
using UnityEngine;

public class LaneController : MonoBehaviour
{
	public int LanesCount;
	public float LaneWidth;
	public GameObject Protagonist;
	public bool CanProtagonistMoveWhileNotTouchingGround;

	private bool IsSwipingRight;
	private bool IsSwipingLeft;
	private bool IsTappingRight;
	private bool IsTappingLeft;
	private bool IsIgnoringTap;
	private float CurrentTapIgnoreDuration;

	private SwipeManager SM;
	private Animator A;
	private AudioSource AS;
	private GroundChecker GC;

	public GameObject SwipeAudio;
	public AudioClip[] Swipe;

	public int CurrentLaneIndex = 2;

	private Vector3 InitialPosition = new Vector3();
	private int InitialLaneIndex;
	private float DesiredTapIgnoreDuration = 0.2f;

	public System.Action<int> OnMoveLeft;
	public System.Action<int> OnMoveRight;

	void Start ()
	{
		SM = GetComponent<SwipeManager>();
		SM.onSwipe += HandleSwipe;
		InitialPosition = transform.position;
		InitialLaneIndex = CurrentLaneIndex;

		// Get lanes count and lane width configuration parameters from the main configuration game object
		{
			// If an object named Main has a Main component, its lane settings replace the values
			// set on this component.
			Main M = null;
			GameObject GO = GameObject.Find("Main");
			if(GO)
			{
				M = GO.GetComponent<Main>();
			}
			if(M)
			{
				LanesCount = M.LanesCount;
				LaneWidth = M.LaneWidth;
			}
		}

		if(Protagonist)
		{
			A = Protagonist.GetComponent<Animator>();
			GC = Protagonist.GetComponent<GroundChecker>();
		}

		if(SwipeAudio)
		{
			AS = SwipeAudio.GetComponent<AudioSource>();
		}
	}
	
	void Update ()
	{
		// Returning before the flags are cleared keeps a pending swipe or tap until the first
		// grounded frame, and the tap-ignore timer pauses meanwhile.
		if(!CanProtagonistMoveWhileNotTouchingGround && GC != null && !GC.IsTouchingGround)
		{
			return;
		}

		// A key press clears every flag, so that frame moves at most one lane. Otherwise a swipe
		// cancels a tap from the same frame.
		if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			IsSwipingLeft = false;
			IsSwipingRight = false;
			IsTappingLeft = false;
			IsTappingRight = false;
		}
		else if(IsSwipingLeft || IsSwipingRight)
		{
			IsTappingLeft = false;
			IsTappingRight = false;
		}

		if(IsIgnoringTap)
		{
			IsTappingLeft = false;
			IsTappingRight = false;

			CurrentTapIgnoreDuration += Time.deltaTime;
			if(CurrentTapIgnoreDuration >= DesiredTapIgnoreDuration)
			{
				IsIgnoringTap = false;
			}
		}

		// Left and right together in one frame both run, ending in the same lane but playing both
		// effects.
		if(Input.GetKeyDown(KeyCode.LeftArrow) || IsSwipingLeft || IsTappingLeft)
		{
			MoveLeft();
		}
		if(Input.GetKeyDown(KeyCode.RightArrow) || IsSwipingRight || IsTappingRight)
		{
			MoveRight();
		}

		IsSwipingLeft = false;
		IsSwipingRight = false;
		IsTappingLeft = false;
		IsTappingRight = false;

		// The start position counts as lane (LanesCount-1)/2, using integer division. With 5 lanes
		// of width 2, index 0 gives (0-2)*2 = -4 and index 2 gives 0.
		transform.position = InitialPosition + new Vector3((CurrentLaneIndex - (LanesCount-1) / 2) * LaneWidth, 0, 0);
	}

	void HandleSwipe(SwipeAction swipeAction)
	{
		// Diagonal swipes count as horizontal. Any swipe, vertical ones included, restarts the 0.2
		// second window in which taps are ignored.
		if (swipeAction.direction == SwipeDirection.Left ||
			swipeAction.direction == SwipeDirection.DownLeft ||
			swipeAction.direction == SwipeDirection.UpLeft)
		{
			IsSwipingLeft = true;
			IsIgnoringTap = true;
			CurrentTapIgnoreDuration = 0;
		}

		if (swipeAction.direction == SwipeDirection.Right ||
			swipeAction.direction == SwipeDirection.DownRight ||
			swipeAction.direction == SwipeDirection.UpRight)
		{
			IsSwipingRight = true;
			IsIgnoringTap = true;
			CurrentTapIgnoreDuration = 0;
		}

		if (swipeAction.direction == SwipeDirection.Up ||
			swipeAction.direction == SwipeDirection.Down)
		{
			IsIgnoringTap = true;
			CurrentTapIgnoreDuration = 0;
		}
	}

	public void TapLeft()
	{
		IsTappingLeft = true;
	}

	public void TapRight()
	{
		IsTappingRight = true;
	}

	public void MoveLeft()
	{
		// At lane 0 nothing happens: there is no animation, sound or event.
		if(CurrentLaneIndex > 0)
		{
			CurrentLaneIndex --;
			if(A)
			{
				// This bool is set back to false only in Reset.
				A.SetBool("IsMovingLeft", true);
			}
			PlaySoundEffect();

			// Signal external listener
			if(OnMoveLeft != null)
			{
				OnMoveLeft (CurrentLaneIndex);
			}
		}
	}

	public void MoveRight()
	{
		if(CurrentLaneIndex < LanesCount-1)
		{
			CurrentLaneIndex ++;
			if(A)
			{
				A.SetBool("IsMovingRight", true);
			}
			PlaySoundEffect();

			// Signal external listener
			if(OnMoveRight != null)
			{
				OnMoveRight (CurrentLaneIndex);
			}
		}
	}

	void PlaySoundEffect()
	{
		if(AS && Swipe.Length > 0)
		{
			// Play random sound effect
			AS.PlayOneShot(Swipe[Random.Range(0, Swipe.Length)]);
		}
	}

	// Reset to initial state, so that level can be re-played without having to restart the game
	public void Reset()
	{
		// The position follows on the next Update, which recomputes it from the restored index.
		CurrentLaneIndex = InitialLaneIndex;
		if(A)
		{
			A.SetBool("IsMovingRight", false);
			A.SetBool("IsMovingLeft", false);
		}
	}
}
