using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a race: counts the coins of the run, times the invincibility and magnet pickups, ends the
/// run on a crash with the continue screen, then shows the recap with its screenshot, and sets
/// everything back for a replay.
/// </summary>
public class Main : MonoBehaviour
{
	public int LanesCount = 5;
	public float LaneWidth = 2.0f;
	public float InvincibleDurationUponCollectingItem = 5.0f;
	public float MagnetizeDurationUponCollectingItem = 5.0f;
	public float MagnetRadius = 10.0f;

	public GameObject Protagonist;
	public GameObject ContinueScreen;
	public GameObject RecapScreen;
	public GameObject CurvedWorld;

	public Texture2D Logo;
	public Texture2D[] Digits;
	public string ShareTextID = string.Empty;

	[System.NonSerialized]
	public bool IsProtagonistInvincible;
	private bool IsProtagonistMagnetized;
	private float InvincibleTimeLeft;
	private float MagnetizeTimeLeft;
	private int CurrentCollectedCoins;
	private List<Follower> MagnetizedFollowers = new List<Follower>();

	/// <summary>
	/// Local to the protagonist's parent, which may move it between lanes.
	/// </summary>
	private Vector3 StartPosition;
	private Quaternion StartRotation;
	private RigidbodyConstraints StartConstraints;
	private DynamicCurvedWorkEffect DCWE;
	private WhitenessEffectHandler WEH;

	void Start()
	{
		if (CurvedWorld)
		{
			DCWE = CurvedWorld.GetComponent<DynamicCurvedWorkEffect>();
		}
		if (DCWE)
		{
			// Loads the curved-world materials; until then no curve is applied.
			DCWE.Reset();
		}
		else
		{
			Debug.LogError("Curved world object is not assigned");
		}

		if (Protagonist)
		{
			StartPosition = Protagonist.transform.localPosition;
			StartRotation = Protagonist.transform.rotation;
			Rigidbody RB = Protagonist.GetComponent<Rigidbody>();
			if (RB)
			{
				StartConstraints = RB.constraints;
			}

			// The protagonist's own material copies, so only it turns white.
			WEH = Protagonist.GetComponent<WhitenessEffectHandler>();
			if (WEH)
			{
				List<Material> Materials = new List<Material>();
				foreach (Renderer R in Protagonist.GetComponentsInChildren<Renderer>())
				{
					Materials.AddRange(R.materials);
				}
				WEH.SetMaterials(Materials);
			}
		}
		else
		{
			Debug.LogError("Protagonist is not assigned");
		}

		EnableTrails(true);

		// The traffic cars tumble on contact; the field is not serialized, so it is set here.
		foreach (UnfreezeRotation UR in FindObjectsOfType<UnfreezeRotation>())
		{
			if (UR.gameObject != Protagonist)
			{
				UR.IsEnabled = true;
			}
		}

		if (!ContinueScreen)
		{
			Debug.LogError("Continue screen is not assigned");
		}
		if (!RecapScreen)
		{
			Debug.LogError("Recap screen is not assigned");
		}
	}

	void Update()
	{
		if (IsProtagonistInvincible)
		{
			InvincibleTimeLeft -= Time.deltaTime;
			if (InvincibleTimeLeft <= 0)
			{
				IsProtagonistInvincible = false;
				if (WEH)
				{
					WEH.Deactivate();
				}
			}
		}

		if (IsProtagonistMagnetized)
		{
			MagnetizeTimeLeft -= Time.deltaTime;
			if (MagnetizeTimeLeft <= 0)
			{
				StopMagnet();
			}
			else if (Protagonist)
			{
				// Each collectable in reach is pulled once; a collected one has turned its follower off.
				foreach (Collectable C in FindObjectsOfType<Collectable>())
				{
					Follower F = C.GetComponent<Follower>();
					if (F && !MagnetizedFollowers.Contains(F) && Vector3.Distance(C.transform.position, Protagonist.transform.position) <= MagnetRadius)
					{
						F.Target = Protagonist.transform;
						F.enabled = true;
						MagnetizedFollowers.Add(F);
					}
				}
			}
		}
	}

	public void IncrementCurrentCollectedCoins()
	{
		CurrentCollectedCoins++;
	}

	public void EnableProtagonistInvinciblity(float Duration)
	{
		IsProtagonistInvincible = true;
		InvincibleTimeLeft = Duration;
		if (WEH)
		{
			WEH.Activate();
		}
	}

	public void EnableProtagonistMagnetizeAbility(float Duration)
	{
		IsProtagonistMagnetized = true;
		MagnetizeTimeLeft = Duration;
	}

	/// <summary>
	/// The followers still pulling when the magnet runs out stop where they are.
	/// </summary>
	void StopMagnet()
	{
		IsProtagonistMagnetized = false;
		foreach (Follower F in MagnetizedFollowers)
		{
			if (F)
			{
				F.enabled = false;
			}
		}
		MagnetizedFollowers.Clear();
	}

	/// <summary>
	/// A side scrape is rewarded with one coin.
	/// </summary>
	public void ProtagonistMadeSideHit()
	{
		CurrentCollectedCoins++;
	}

	/// <summary>
	/// Ends the run unless the protagonist is invincible; the continue screen's progress bar then
	/// leads to the recap.
	/// </summary>
	public void OnProtagonistCollision()
	{
		if (IsProtagonistInvincible)
		{
			return;
		}

		SetControl(false);
		if (DCWE)
		{
			DCWE.Disable();
		}
		EnableTrails(false);
		if (ContinueScreen)
		{
			ContinueScreen.SetActive(true);
		}
	}

	public void GoToRecapScreen()
	{
		if (ContinueScreen)
		{
			ContinueScreen.SetActive(false);
		}
		if (RecapScreen)
		{
			RecapScreen.SetActive(true);
		}

		GameStateManager.GD.CollectedCoins += CurrentCollectedCoins;
		CurrentCollectedCoins = 0;
		GameStateManager.Save();

		// The score is the whole distance driven along z, as six digits.
		int Score = 0;
		if (Protagonist)
		{
			Score = Mathf.Max(0, Mathf.FloorToInt(Protagonist.transform.localPosition.z - StartPosition.z));
		}
		ScreenShotManager.score = Mathf.Min(Score, 999999).ToString("D6");

		if (Logo)
		{
			ScreenShotManager.isTakeScreenShotProcessing = true;
			StartCoroutine(ScreenShotManager.TakeScreenShot(ScreenShotManager.GetImagePath(), Logo, Digits));
		}
		else
		{
			Debug.LogError("Logo texture is not assigned");
		}
	}

	public void ShareScreenShot()
	{
		string Message = LocalizationManager.Instance.GetLocalizedText(ShareTextID, GameStateManager.GD.Language);
		ScreenShotManager.ShareImage(ScreenShotManager.GetImagePath(), Message);
	}

	/// <summary>
	/// Sets the run back to its start, so the level can be re-played without restarting the game.
	/// </summary>
	public void Replay()
	{
		foreach (LaneController LC in FindObjectsOfType<LaneController>())
		{
			LC.Reset();
		}
		foreach (CollectableGroupHandler CGH in FindObjectsOfType<CollectableGroupHandler>())
		{
			CGH.Reset();
		}
		if (DCWE)
		{
			DCWE.Reset();
			DCWE.Enable();
		}

		if (Protagonist)
		{
			SpeedController SC = Protagonist.GetComponent<SpeedController>();
			if (SC)
			{
				SC.Reset();
			}
			DeathDetection DD = Protagonist.GetComponent<DeathDetection>();
			if (DD)
			{
				DD.Reset();
			}

			Protagonist.transform.localPosition = StartPosition;
			Protagonist.transform.rotation = StartRotation;
			Rigidbody RB = Protagonist.GetComponent<Rigidbody>();
			if (RB)
			{
				RB.velocity = Vector3.zero;
				RB.constraints = StartConstraints;
			}
		}
		SetControl(true);
		EnableTrails(true);

		if (ContinueScreen)
		{
			ContinueScreen.SetActive(false);
		}
		if (RecapScreen)
		{
			RecapScreen.SetActive(false);
		}

		CurrentCollectedCoins = 0;
		IsProtagonistInvincible = false;
		InvincibleTimeLeft = 0;
		if (WEH)
		{
			WEH.Deactivate();
		}
		StopMagnet();
		MagnetizeTimeLeft = 0;

		ScreenShotManager.RemoveScreenShots();
	}

	void SetControl(bool IsEnabled)
	{
		if (Protagonist)
		{
			SpeedController SC = Protagonist.GetComponent<SpeedController>();
			if (SC)
			{
				SC.IsControlEnabled = IsEnabled;
			}
		}
	}

	void EnableTrails(bool IsEnabled)
	{
		foreach (TrailEffectEnabler TEE in FindObjectsOfType<TrailEffectEnabler>())
		{
			if (IsEnabled)
			{
				TEE.Enable();
			}
			else
			{
				TEE.Disable();
			}
		}
	}
}
