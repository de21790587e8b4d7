using UnityEngine;

/// <summary>
/// Each frame, maps SpeedController's state onto the score and boost animators, the main trail
/// shape, the sub-nozzles, engine pitch and volume, and the music low-pass cutoff. Without a
/// SpeedController on the same object, Update does nothing.
/// </summary>
public class SpeedEffectHandler : MonoBehaviour
{
	private SpeedController SC;
	public GameObject Score;
	public GameObject BoostEffect;
	public GameObject MainNozzle;
	private TrailRenderer TR;
	/// <summary>
	/// Captured from the trail at Start. Idle restores these every frame.
	/// </summary>
	private float MainTrailNormalTime;
	private float MainTrailNormalStartWidth;
	private float MainTrailNormalEndWidth;
	public float MainTrailBoostTime;
	public float MainTrailBoostStartWidth;
	public float MainTrailBoostEndWidth;
	public float MainTrailBreakTime;
	public float MainTrailBreakStartWidth;
	public float MainTrailBreakEndWidth;
	/// <summary>
	/// Every entry must be assigned. Each state sets all of them active or inactive every frame.
	/// </summary>
	public GameObject[] SubNozzles;
	/// <summary>
	/// A random clip is picked only when the source is silent, so clips never overlap. An empty
	/// array plays nothing.
	/// </summary>
	public AudioClip[] BoostAudio;
	public AudioClip[] BreakAudio;
	private AudioSource AS;
	public GameObject BoostAudioGameObject;
	public GameObject BreakAudioGameObject;
	/// <summary>
	/// Taken from the object named Main, which must exist in the scene when Start runs.
	/// </summary>
	private AudioLowPassFilter ALPF;
	/// <summary>
	/// These are not serialized, so they start true on every load whatever the inspector shows.
	/// </summary>
	[System.NonSerialized]
	public bool IsBoostAudioEnabled = true;
	[System.NonSerialized]
	public bool IsBreakAudioEnabled = true;
	[System.NonSerialized]
	public bool IsMusicAudioFilterEnabled = true;
	/// <summary>
	/// With defaults, pitch climbs at 0.1 per second from 1.0 to 1.3 in 3 s while boosting. In
	/// Idle, the boost decay and break rise both apply, in that order, for a net fall of 0.4 per
	/// second.
	/// </summary>
	public float BoostAudioPitchIncrement = 0.1f;
	public float BoostAudioPitchDecrement = 0.5f;
	public float BoostAudioPitchMinLimit = 1.0f;
	public float BoostAudioPitchMaxLimit = 1.3f;	
	public float BoostAudioVolumeIncrement = 0.1f;
	public float BoostAudioVolumeDecrement = 0.5f;
	public float BoostAudioVolumeMinLimit = 1.0f;
	public float BoostAudioVolumeMaxLimit = 1.3f;
	public float BreakAudioPitchIncrement = 0.1f;
	public float BreakAudioPitchDecrement = 0.5f;
	public float BreakAudioPitchMinLimit = 1.0f;
	public float BreakAudioPitchMaxLimit = 1.3f;
	public float BreakAudioVolumeIncrement = 0.1f;
	public float BreakAudioVolumeDecrement = 0.5f;
	public float BreakAudioVolumeMinLimit = 1.0f;
	public float BreakAudioVolumeMaxLimit = 1.3f;
	/// <summary>
	/// With defaults, Boost lowers the cutoff from 22000 to 4000 in 1.8 s, and Idle raises it back
	/// in 1.8 s. Idle disables the filter only once the clamp lands exactly on the max. Boost
	/// re-enables it every frame.
	/// </summary>
	public float MusicAudioFilterIncrement = 10000.0f;
	public float MusicAudioFilterDecrement = 10000.0f;
	public float MusicAudioFilterMinLimit = 4000.0f;
	public float MusicAudioFilterMaxLimit = 22000.0f;

	void Start()
	{
		// Get audio source from this particular gameobject.
		AS = GetComponent<AudioSource>();

		// Get another script from this particular gameobject.
		SC = GetComponent<SpeedController>();

		// If main nozzle is valid.
		if (MainNozzle)
		{
			// Get trail renderer component from main nozzle.
			TR = MainNozzle.GetComponent<TrailRenderer>();

			// If trail renderer component from main nozzle is valid.
			if (TR)
			{
				// Get its value, to be used later when no boost.
				MainTrailNormalTime = TR.time;
				MainTrailNormalStartWidth = TR.startWidth;
				MainTrailNormalEndWidth = TR.endWidth;
			}
		}

		// Get another gameobject by its name.
		GameObject MainGO = GameObject.Find("Main");

		// Get main script from other gameobject.
		Main M = MainGO.GetComponent<Main>();

		// If that other script is valid.
		if (M)
		{
			// Get its instantiated audio low pass filter component.
			ALPF = M.GetComponent<AudioLowPassFilter>();
		}
	}
	
	/// <summary>
	/// Break leaves the music filter alone, so a cutoff lowered by Boost holds until the next Idle
	/// frame.
	/// </summary>
	void Update()
	{
		// If this script is valid.
		if (SC)
		{
			// Check which state we are now.
			switch (SC.GetCurrentState())
			{
				// If we are idle.
				case SpeedController.State.Idle:
					// If score gameobject is active.
					if (Score && Score.activeSelf)
					{
						// Get animator component from score gameobject.
						Animator ScoreAnimator = Score.GetComponent<Animator>();

						// If score animator component is valid.
						if (ScoreAnimator)
						{
							// Set the parameter to false.
							ScoreAnimator.SetBool("IsBoosting", false);
						}
					}

					// If boost effect gameobject is valid and active in hierarchy.
					if (BoostEffect && BoostEffect.activeInHierarchy)
					{
						// Get animator component from boost effect gameobject.
						Animator BoostEffectAnimator= BoostEffect.GetComponent<Animator>();

						// If boost effect animator component is valid.
						if (BoostEffectAnimator)
						{
							// Set the parameters to false and true.
							BoostEffectAnimator.SetBool("Start", false);
							BoostEffectAnimator.SetBool("End", true);
						}
					}

					// If trail renderer component from main nozzle is valid.
					if (TR)
					{
						// Set its value to previously saved values.
						TR.time = MainTrailNormalTime;
						TR.startWidth = MainTrailNormalStartWidth;
						TR.endWidth = MainTrailNormalEndWidth;
					}

					// Loop into all sub nozzles.
					for (int i = 0; i < SubNozzles.Length; i++)
					{
						// Disable them.
						SubNozzles[i].SetActive(false);
					}

					// If audio source is valid.
					if (AS)
					{
						// Change its pitch value, and apply the limit.
						AS.pitch -= BoostAudioPitchDecrement * Time.deltaTime;

						// If audio source pitch reached its minimum limit.
						if (AS.pitch < BoostAudioPitchMinLimit)
						{
							// Set it to minimum until the end of speed transition.
							AS.pitch = BoostAudioPitchMinLimit;
						}

						// Change its volume value, and apply the limit.
						AS.volume -= BoostAudioVolumeDecrement * Time.deltaTime;

						// If audio source volume reached its minimum limit.
						if (AS.volume < BoostAudioVolumeMinLimit)
						{
							// Set it to minimum until the end of speed transition.
							AS.volume = BoostAudioVolumeMinLimit;
						}

						// Change its pitch value, and apply the limit.
						AS.pitch += BreakAudioPitchIncrement * Time.deltaTime;

						// If audio source pitch reached its maximum limit.
						if (AS.pitch > BreakAudioPitchMaxLimit)
						{
							// Set it to maximum until the end of speed transition.
							AS.pitch = BreakAudioPitchMaxLimit;
						}

						// Change its volume value, and apply the limit.
						AS.volume += BreakAudioVolumeIncrement * Time.deltaTime;

						// If audio source volume reached its maximum limit.
						if (AS.volume > BreakAudioVolumeMaxLimit)
						{
							// Set it to maximum until the end of speed transition.
							AS.volume = BreakAudioVolumeMaxLimit;
						}
					}

					// If filter is enabled, and audio low pass filter component is valid.
					if (IsMusicAudioFilterEnabled && ALPF)
					{
						// If audio low pass filter component is enabled.
						if (ALPF.enabled)
						{
							// Change the cutoff frequency that affects the music differently.
							ALPF.cutoffFrequency += MusicAudioFilterIncrement * Time.deltaTime;

							// If audio low pass filter component reached its maximum limit.
							if (ALPF.cutoffFrequency > MusicAudioFilterMaxLimit)
							{
								// Set it to maximum until the end of speed transition.
								ALPF.cutoffFrequency = MusicAudioFilterMaxLimit;
							}

							// If audio low pass filter component cutoff frequency value is reached expected value.
							if (ALPF.cutoffFrequency == MusicAudioFilterMaxLimit)
							{
								// Disable audio low pass filter component, we don't need it anymore.
								ALPF.enabled = false;
							}
						}
					}
				break;

				// If we are boosting.
				case SpeedController.State.Boost:
					// If score gameobject is active.
					if (Score && Score.activeSelf)
					{
						// Get animator component from score gameobject.
						Animator ScoreAnimator = Score.GetComponent<Animator>();
						
						// If score animator component is valid.
						if (ScoreAnimator)
						{
							// Set the parameter to true.
							ScoreAnimator.SetBool("IsBoosting", true);
						}
					}

					// If boost effect gameobject is valid and active in hierarchy.
					if (BoostEffect && BoostEffect.activeInHierarchy)
					{
						// Get animator component from boost effect gameobject.
						Animator BoostEffectAnimator = BoostEffect.GetComponent<Animator>();
						
						// If boost effect animator component is valid.
						if (BoostEffectAnimator)
						{
							// Set the parameters to true and false.
							BoostEffectAnimator.SetBool("Start", true);
							// Start and End are always set as opposites; Idle and Break set the
							// reverse pair.
							BoostEffectAnimator.SetBool("End", false);
						}
					}

					// If trail renderer component from main nozzle is valid.
					if (TR)
					{
						// Set its value to boost values.
						TR.time = MainTrailBoostTime;
						TR.startWidth = MainTrailBoostStartWidth;
						TR.endWidth = MainTrailBoostEndWidth;
					}

					// Loop into all sub nozzles.
					for (int i = 0; i < SubNozzles.Length; i++)
					{
						// Enable them all.
						SubNozzles[i].SetActive(true);
					}

					// If boost audio is enabled, and boost audio gameobject is valid.
					if (IsBoostAudioEnabled && BoostAudioGameObject)
					{
						// Get audio source from boost audio gameobject.
						AudioSource BoostAudioSource = BoostAudioGameObject.GetComponent<AudioSource>();

						// If boost audio source is valid, and still not playing sound, and we have entries in boost audio to play.
						if (BoostAudioSource && !BoostAudioSource.isPlaying && BoostAudio.Length > 0)
						{
							// Play a random boost audio one shot.
							BoostAudioSource.PlayOneShot(BoostAudio[Random.Range(0, BoostAudio.Length)]);
						}
					}

					// If audio source is valid.
					if (AS)
					{
						// Change its pitch value, and apply the limit.
						AS.pitch += BoostAudioPitchIncrement * Time.deltaTime;

						// If audio source pitch reached its maximum limit.
						if (AS.pitch > BoostAudioPitchMaxLimit)
						{
							// Set it to maximum until the end of speed transition.
							AS.pitch = BoostAudioPitchMaxLimit;
						}

						// Change its volume value, and apply the limit.
						AS.volume += BoostAudioVolumeIncrement * Time.deltaTime;

						// If audio source volume reached its maximum limit.
						if (AS.volume > BoostAudioVolumeMaxLimit)
						{
							// Set it to maximum until the end of speed transition.
							AS.volume = BoostAudioVolumeMaxLimit;
						}
					}

					// If filter is enabled, and audio low pass filter component is valid.
					if (IsMusicAudioFilterEnabled && ALPF)
					{
						// Enable audio low pass filter component.
						ALPF.enabled = true;

						// Change the cutoff frequency that affects the music differently.
						ALPF.cutoffFrequency -= MusicAudioFilterDecrement * Time.deltaTime;

						// If audio low pass filter component reached its minimum limit.
						if (ALPF.cutoffFrequency < MusicAudioFilterMinLimit)
						{
							// Set it to minimum until the end of speed transition.
							ALPF.cutoffFrequency = MusicAudioFilterMinLimit;
						}
					}
				break;

				// If we are breaking.
				case SpeedController.State.Break:
					// If score gameobject is active.
					if (Score && Score.activeSelf)
					{
						// Get animator component from score gameobject.
						Animator ScoreAnimator = Score.GetComponent<Animator>();
						
						// If score animator component is valid.
						if (ScoreAnimator)
						{
							// Set the parameter to false.
							ScoreAnimator.SetBool("IsBoosting", false);
						}
					}

					// If boost effect gameobject is valid and active in hierarchy.
					if (BoostEffect && BoostEffect.activeInHierarchy)
					{
						// Get animator component from boost effect gameobject.
						Animator BoostEffectAnimator = BoostEffect.GetComponent<Animator>();
						
						// If boost effect animator component is valid.
						if (BoostEffectAnimator)
						{
							// Set the parameters to false and true.
							BoostEffectAnimator.SetBool("Start", false);
							BoostEffectAnimator.SetBool("End", true);
						}
					}

					// If trail renderer component from main nozzle is valid.
					if (TR)
					{
						// Set its value to break values.
						TR.time = MainTrailBreakTime;
						TR.startWidth = MainTrailBreakStartWidth;
						TR.endWidth = MainTrailBreakEndWidth;
					}

					// Loop into all sub nozzles.
					for (int i = 0; i < SubNozzles.Length; i++)
					{
						// Disable them.
						SubNozzles[i].SetActive(false);
					}

					// If break audio is enabled, and break audio gameobject is valid.
					if (IsBreakAudioEnabled && BreakAudioGameObject)
					{
						// Get audio source from break audio gameobject.
						AudioSource BreakAudioSource = BreakAudioGameObject.GetComponent<AudioSource>();

						// If break audio source is valid, and still not playing sound, and we have entries in break audio to play.
						if (BreakAudioSource && !BreakAudioSource.isPlaying && BreakAudio.Length > 0)
						{
							// Play a random break audio one shot.
							BreakAudioSource.PlayOneShot(BreakAudio[Random.Range(0, BreakAudio.Length)]);
						}
					}

					// If audio source is valid.
					if (AS)
					{
						// Change its pitch value, and apply the limit.
						AS.pitch -= BreakAudioPitchDecrement * Time.deltaTime;

						// If audio source pitch reached its minimum limit.
						if (AS.pitch < BreakAudioPitchMinLimit)
						{
							// Set it to minimum until the end of speed transition.
							AS.pitch = BreakAudioPitchMinLimit;
						}

						// Change its volume value, and apply the limit.
						AS.volume -= BreakAudioVolumeDecrement * Time.deltaTime;

						// If audio source volume reached its minimum limit.
						if (AS.volume < BreakAudioVolumeMinLimit)
						{
							// Set it to minimum until the end of speed transition.
							AS.volume = BreakAudioVolumeMinLimit;
						}
					}
				break;
			}
		}
	}
}
