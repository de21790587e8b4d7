using UnityEngine;

/// <summary>
/// Drives the rigidbody's forward (z) speed with three states. Idle drifts speed back toward
/// NormalSpeed, and Boost or Break ramps it up or down over a set duration. While control is
/// enabled, the speed and all its limits also rise on a timer.
/// </summary>
public class SpeedController : MonoBehaviour
{
	public MainConfiguration MainConfigurationData;
	public float NormalSpeed = 5.0f;
	public float MaxSpeed = 9.0f;
	public float MinSpeed = 1.0f;
	public float BoostSpeedIncrement = 0.1f;
	public float BoostSpeedIncrementDuration = 0.2f;
	public float BreakSpeedDecrement = 0.1f;
	public float BreakSpeedDecrementDuration = 0.2f;
	public float ReturnToNormalSpeed = 1.0f;
	public float SpeedIncrementPercentage = 0.1f;
	public float DesiredSpeedIncrementPercentageDuration = 10.0f;
	private float CurrentSpeed;
	private float PreviousSpeed;
	private float OriginalNormalSpeed;
	private float OriginalMaxSpeed;
	private float OriginalMinSpeed;
	private float CurrentSpeedIncrementPercentageDuration;
	private float CurrentDuration;
	private float DesiredDuration;
	[System.NonSerialized]
	public bool IsControlEnabled = true;
	private Rigidbody RB;
	private bool IsSkipped = true;
	private	bool IsSwipingUp;
	private	bool IsSwipingDown;
	private SwipeManager SM;
	public bool CanProtagonistMoveWhileNotTouchingGround;
	private GroundChecker GC;

	public enum State
	{
		Idle,
		Boost,
		Break
	}

	private State CurrentState;

	public State GetCurrentState()
	{
		return CurrentState;
	}

	public float GetCurrentSpeed()
	{
		return CurrentSpeed;
	}

	void Start()
	{
		// If main configuration asset is valid.
		if (MainConfigurationData)
		{
			// Make sure vehicle configuration asset is valid. 
			if (MainConfigurationData.VehiclesConfigurationData)
			{
				// Validate current selected vehicle index before we are using it.
				GameStateManager.GD.ValidateCurrentSelectedCarIndex(MainConfigurationData.VehiclesConfigurationData.Count);

				// Set speed configurations from vehicle configuration asset.
				int CarIndex = GameStateManager.GD.CurrentSelectedCarIndex;

				// Per-vehicle values are arrays indexed by the selected car index, which is
				// validated against Count just above, so each array needs at least Count entries.
				// If either asset is missing, the inspector values stay in use.
				NormalSpeed = MainConfigurationData.VehiclesConfigurationData.NormalSpeed[CarIndex];
				MaxSpeed = MainConfigurationData.VehiclesConfigurationData.MaxSpeed[CarIndex];
				MinSpeed = MainConfigurationData.VehiclesConfigurationData.MinSpeed[CarIndex];
				BoostSpeedIncrement = MainConfigurationData.VehiclesConfigurationData.BoostSpeedIncrement[CarIndex];
				BoostSpeedIncrementDuration = MainConfigurationData.VehiclesConfigurationData.BoostSpeedIncrementDuration[CarIndex];
				BreakSpeedDecrement = MainConfigurationData.VehiclesConfigurationData.BreakSpeedDecrement[CarIndex];
				BreakSpeedDecrementDuration = MainConfigurationData.VehiclesConfigurationData.BreakSpeedDecrementDuration[CarIndex];
				ReturnToNormalSpeed = MainConfigurationData.VehiclesConfigurationData.ReturnToNormalSpeed[CarIndex];
			}

			// Otherwise, log an error messsage.
			else
			{
				Debug.LogError("Vehicles configuration asset is not assigned");
			}
		}

		// Otherwise, log an error messsage.
		else
		{
			Debug.LogError("Main configuration asset is not assigned");
		}

		// Save original speed configurations to be used on reset.
		OriginalNormalSpeed = NormalSpeed;
		OriginalMaxSpeed = MaxSpeed;
		OriginalMinSpeed = MinSpeed;

		// Get swipe handler component.
		SM = GetComponent<SwipeManager>();

		// If swipe handler component is valid.
		if (SM)
		{
			// Register action on swipe event handler.
			SM.onSwipe += HandleSwipe;
		}

		// Get rigidbody component.
		RB = GetComponent<Rigidbody>();

		// Set current speed to normal speed.
		CurrentSpeed = NormalSpeed;

		// Get ground checker component, so we don't change speed while not touching the ground.
		GC = GetComponent<GroundChecker>();
	}

	void Update()
	{
		// Create new variable to indicate if speed control is blocked because we are not touching ground.
		bool IsSpeedControlBlocked = false;

		// If we can't move while not touching ground and ground checker component is valid and we are not touching ground.
		if (!CanProtagonistMoveWhileNotTouchingGround && GC && !GC.IsTouchingGround)
		{
			// Set the blocking flag to true.
			IsSpeedControlBlocked = true;
		}

		// Each state ramps speed and then clamps it. In Boost and Break the snap to the final
		// value runs before the Max or Min clamp, so the snapped value is still limited.
		switch (CurrentState)
		{
			// If we are in idle state.
			case State.Idle:
			{
				// If control is enabled, and the blocking flag is set to false, allow changing speed.
				if (IsControlEnabled && !IsSpeedControlBlocked)
				{
					if (Input.GetKeyDown(KeyCode.UpArrow) || IsSwipingUp)
					{
						IsSwipingUp = false;

						// The speed at press time is the base. When the ramp ends, speed snaps to
						// this base plus the increment, so frame-time error in the ramp is
						// discarded.
						PreviousSpeed = CurrentSpeed;

						CurrentDuration = 0.0f;
						// Spreading the increment over this duration sets the ramp rate. For
						// example, 0.1 over 0.2 s ramps at 0.5 units per second and ends at 5.1
						// from 5.0. With a zero duration the first step is infinite, but the
						// completion check passes at once and the snap gives a finite value.
						DesiredDuration = BoostSpeedIncrementDuration;

						CurrentState = State.Boost;
					}

					// Both checks run in the same frame, so if up and down arrive together, Break
					// wins. A swipe that arrives while control is disabled or off the ground stays
					// pending and fires on the next eligible frame.
					if (Input.GetKeyDown(KeyCode.DownArrow) || IsSwipingDown)
					{
						IsSwipingDown = false;

						PreviousSpeed = CurrentSpeed;

						CurrentDuration = 0.0f;
						DesiredDuration = BreakSpeedDecrementDuration;
						
						CurrentState = State.Break;
					}
				}

				// If we are still having higher speed than normal, slowly decrease our current speed over time.
				if (CurrentSpeed > NormalSpeed)
				{
					// The clamp stops overshoot, so at most one of the two drift blocks changes
					// speed in a frame.
					CurrentSpeed -= ReturnToNormalSpeed * Time.deltaTime;
					
					if (CurrentSpeed < NormalSpeed)
					{
						CurrentSpeed = NormalSpeed;
					}
				}

				// Otherwise, if we are having less speed than normal, slowly increase our current speed over time.
				if (CurrentSpeed < NormalSpeed)
				{
					CurrentSpeed += ReturnToNormalSpeed * Time.deltaTime;
					
					if (CurrentSpeed > NormalSpeed)
					{
						CurrentSpeed = NormalSpeed;
					}
				}
			}
			break;
			
			// If we are in boost state.
			case State.Boost:
			{
				// Increment current duration over time.
				CurrentDuration += Time.deltaTime;

				// Also increment current speed over time.
				CurrentSpeed += BoostSpeedIncrement * Time.deltaTime / DesiredDuration;

				// If we are reached desired boost duration.
				if (CurrentDuration >= DesiredDuration)
				{
					// Simply set our current speed to previously saved speed plus boost speed increment value.
					CurrentSpeed = PreviousSpeed + BoostSpeedIncrement;

					// Return back to idle state.
					CurrentState = State.Idle;
				}

				// If we are reached maximum speed value.
				if (CurrentSpeed >= MaxSpeed)
				{
					// Simply limit our current speed to maximum.
					CurrentSpeed = MaxSpeed;
				}

				// If we are requested to boost again while we are already boosting.
				if (Input.GetKeyDown(KeyCode.UpArrow) || IsSwipingUp)
				{
					// Restarting the timer keeps the old base, so repeated presses lengthen the
					// ramp. The snap still lands on the first base plus one increment.
					IsSwipingUp = false;

					// Just renew current duration.
					CurrentDuration = 0.0f;
				}
			}
			break;

			// If we are in break state.
			case State.Break:
			{
				// Increment current duration over time.
				CurrentDuration += Time.deltaTime;

				// Also decrement current speed over time.
				CurrentSpeed -= BreakSpeedDecrement * Time.deltaTime / DesiredDuration;
				
				// If we are reached desired break duration.
				if (CurrentDuration >= DesiredDuration)
				{
					// Simply set our current speed to previously saved speed minus break speed decrement value.
					CurrentSpeed = PreviousSpeed - BreakSpeedDecrement;
					
					// Return back to idle state.
					CurrentState = State.Idle;
				}
				
				// If we are reached minimum speed value.
				if (CurrentSpeed <= MinSpeed)
				{
					// Simply limit our current speed to minimum.
					CurrentSpeed = MinSpeed;
				}

				// If we request to break again while we are already break.
				if (Input.GetKeyDown(KeyCode.DownArrow) || IsSwipingDown)
				{
					// Restarting the timer keeps the old base, so repeated presses lengthen the
					// ramp. The snap still lands on the first base minus one decrement.
					IsSwipingDown = false;

					// Just renew current duration.
					CurrentDuration = 0.0f;
				}
			}
			break;
		}

		// If control is enabled, we can update speed increment percentage duration.
		if (IsControlEnabled)
		{
			// Increment the duration.
			CurrentSpeedIncrementPercentageDuration += Time.deltaTime;

			// If we have reached desired duration.
			if (CurrentSpeedIncrementPercentageDuration >= DesiredSpeedIncrementPercentageDuration)
			{
				// Renew the duration by setting it to 0.
				CurrentSpeedIncrementPercentageDuration = 0.0f;

				// Also increment values over the time.
				CurrentSpeed += SpeedIncrementPercentage;
				// The rise is an absolute amount added to speed and all three limits. With
				// defaults, 0.1 every 10 s of enabled control lifts NormalSpeed from 5.0 to 5.1.
				NormalSpeed += SpeedIncrementPercentage;
				MinSpeed += SpeedIncrementPercentage;
				MaxSpeed += SpeedIncrementPercentage;
			}
		}
	}

	/// <summary>
	/// Skips the first physics step after Start or Reset. Only z is overwritten, so x and y
	/// velocity stay under physics control.
	/// </summary>
	void FixedUpdate()
	{
		// If skip flag is still valid.
		if (IsSkipped)
		{
			// Simply this time, reset the skip flag,
			IsSkipped = false;

			// Skip to next fixed update.
			return;
		}

		// If rigidbody component is valid.
		if (RB)
		{
			// Copy velocity value from rigidbody to a local variable.
			Vector3 Velocity = RB.velocity;

			// Apply current speed value to velocity.
			Velocity.z = CurrentSpeed;

			// Return the new velocity value to rigidbody component.
			RB.velocity = Velocity;
		}
	}

	/// <summary>
	/// Only sets pending flags; Update consumes them.
	/// </summary>
	void HandleSwipe(SwipeAction swipeAction)
	{
		// If swipe action is up.
		if (swipeAction.direction == SwipeDirection.Up)
		{
			// Set the flag.
			IsSwipingUp = true;
		}

		// If swipe action is down.
		if (swipeAction.direction == SwipeDirection.Down)
		{
			// Set the flag.
			IsSwipingDown = true;
		}
	}

	public void Reset()
	{
		// Renew the state and values to their defaults.
		CurrentState = State.Idle;
		// Restores the limits saved in Start, undoing the timed rises.
		NormalSpeed = OriginalNormalSpeed;
		MaxSpeed = OriginalMaxSpeed;
		MinSpeed = OriginalMinSpeed;
		CurrentSpeed = NormalSpeed;

		// Also enable the skip flag, so the first physics frame can be enough until synchronized with real world values.
		IsSkipped = true;
	}
}
