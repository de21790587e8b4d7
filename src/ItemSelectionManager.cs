using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ItemSelectionManager : MonoBehaviour
{
	private bool				IsSwipingRight;
	private bool				IsSwipingLeft;
	private bool				IsTappingRight;
	private bool				IsTappingLeft;

	private SwipeManager 		SM;
	private AudioSource			AS;

	public GameObject			CarsGameObject;
	public float				CarModelsScalingFactor = 0.5f;
	public Color				ItemUnlockedColor = Color.white;
	public Color				ItemLockedColor = Color.gray;

	public GameObject			PlayButton;
	public GameObject			BuyButton;
	public GameObject			LockedButton;
	public MainConfiguration	MainConfigurationData;

	public GameObject[]			ItemNameTextUI;
	public RankingStarsHandler	RSH;

	/// <summary>
	/// This is static, so it outlives this component, but Start always overwrites it from the saved
	/// game state.
	/// </summary>
	public static int			CurrentSelectedItemIndex = 0;
	private List<GameObject>	Items = new List<GameObject>();

	void Start()
	{
		// Get the SwipeManager attached to this object
		SM = GetComponent<SwipeManager>();
		// HandleSwipe only raises flags. The move itself happens in Update.
		SM.onSwipe += HandleSwipe;
		AS = GetComponent<AudioSource>();

		AddCars();

		// 1. Validate the current selected index of the vehicle from game state
		// 2. Get the current selected index into the local variable
		// 3. Et voila, the current selected index variable is the one to target now in order to select vehicles
		GameStateManager.GD.ValidateCurrentSelectedCarIndex(Items.Count);
		CurrentSelectedItemIndex = GameStateManager.GD.CurrentSelectedCarIndex;

		ShowCurrentSelectedItem();
	}

	// Method that helps to fill Car GameObject by Cars Prefabs
	void AddCars()
	{
		if (CarsGameObject)
		{
			if (MainConfigurationData)
			{
				if (MainConfigurationData.VehiclesConfigurationData)
				{
					for (int n = 0 ; n < MainConfigurationData.VehiclesConfigurationData.Count ; n++)
					{
						GameObject	Prefab = MainConfigurationData.VehiclesConfigurationData.RacingModel[n];

						if (Prefab)
						{
							GameObject	Item = InstantiateItem(Prefab);

							// Failed prefabs are skipped. Items indices match the configuration
							// arrays (Price, Name, Rank, TextID) only while every prefab
							// instantiates.
							if (Item)
								Items.Add(Item);
							else
								Debug.LogError("Unable to create vehicle from model " + MainConfigurationData.VehiclesConfigurationData.Name[n]);
						}
						else
							Debug.LogError("The unlocked model of car " + MainConfigurationData.VehiclesConfigurationData.Name[n] + " was not found, make sure it is filled in vehicles configuration file");
					}
				}
				else
					Debug.LogError("Vehicles configuration asset is not assigned");
			}
			else
				Debug.LogError("Main configuration asset is not assigned");
		}
	}

	void Update()
	{
		// Keyboard inputs to control the item selection in the editor
		if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			// A key press clears every pending swipe and tap flag, so keys win over swipes and
			// swipes win over taps. Each source can move the selection at most once per frame.
			IsSwipingLeft = false;
			IsSwipingRight = false;
			IsTappingLeft = false;
			IsTappingRight = false;
		}
		else if (IsSwipingLeft || IsSwipingRight)
		{
			IsTappingLeft = false;
			IsTappingRight = false;
		}

		// Previous item
		if (Input.GetKeyDown(KeyCode.LeftArrow) || IsSwipingLeft || IsTappingLeft)
			Previous();

		// Next item
		if (Input.GetKeyDown(KeyCode.RightArrow) || IsSwipingRight || IsTappingRight)
			Next();

		// Flags are cleared every frame, so one swipe or one tap moves the selection exactly one
		// step.
		IsSwipingLeft = false;
		IsSwipingRight = false;
		IsTappingLeft = false;
		IsTappingRight = false;
    }

	// Callback for swipe
	void HandleSwipe(SwipeAction swipeAction)
	{
		// Diagonal swipes count as horizontal ones. Pure up or down swipes are ignored.
		if (swipeAction.direction == SwipeDirection.Left ||
			swipeAction.direction == SwipeDirection.DownLeft ||
			swipeAction.direction == SwipeDirection.UpLeft)
		{
			IsSwipingLeft = true;
		}
		if (swipeAction.direction == SwipeDirection.Right ||
			swipeAction.direction == SwipeDirection.DownRight ||
			swipeAction.direction == SwipeDirection.UpRight)
		{
			IsSwipingRight = true;
		}
	}

	// Callback for tapping the arrows
	public void TapLeft()
	{
		IsTappingLeft = true;
	}
	public void TapRight()
	{
		IsTappingRight = true;
	}

	// Previous item
	void Previous()
	{
		// prev
		DecrementCurrentSelectedItemIndex();
		ShowCurrentSelectedItem();
		PlaySoundEffect();
	}

	// Next item
	void Next()
	{
		// next
		IncrementCurrentSelectedItemIndex();
		ShowCurrentSelectedItem();
		PlaySoundEffect();
	}

	void DecrementCurrentSelectedItemIndex()
	{
		CurrentSelectedItemIndex -= 1;
		if (CurrentSelectedItemIndex < 0)
		{
			// This wraps to the last item. With 5 items, 0 becomes 4.
			CurrentSelectedItemIndex = Items.Count - 1;
		}
	}

	void IncrementCurrentSelectedItemIndex()
	{
		CurrentSelectedItemIndex += 1;
		if (CurrentSelectedItemIndex >= Items.Count)
		{
			// This wraps to the first item. With 5 items, 4 becomes 0.
			CurrentSelectedItemIndex = 0;
		}
	}

	// Display current item
	void ShowCurrentSelectedItem()
	{
		// Hide all items
		HideAllItems();

		// Check if the car is locked or not
		bool isLocked = true;
		// A car counts as locked by default. Saved lock state wins, and the initial lock flags are
		// the fallback before any vehicle info exists.
		if (GameStateManager.GD.VehicleInfoList != null)
		{
			isLocked = GameStateManager.GD.GetLockingStatus(CurrentSelectedItemIndex);
		}
		else if (MainConfigurationData)
		{
			if (MainConfigurationData.VehiclesConfigurationData)
			{
				isLocked = MainConfigurationData.VehiclesConfigurationData.IsInitiallyLocked[CurrentSelectedItemIndex];
			}
			else
				Debug.LogError("Vehicles configuration asset is not assigned");
		}
		else
			Debug.LogError("Main configuration asset is not assigned");

		// Show current selected item
		GameObject currentSelectedItem = Items[CurrentSelectedItemIndex];
		if (currentSelectedItem)
		{
			AdjustColor(currentSelectedItem, isLocked);
			currentSelectedItem.SetActive(true);
		}
		else
		{
			Debug.LogError("Game object of index " + CurrentSelectedItemIndex + "does not exist");
		}

		if (isLocked == false)
		{
			// Current selected item is unlocked

			// PlayButton
			if (PlayButton)
			{
				PlayButton.SetActive(true);
			}

			// BuyButton
			if (BuyButton)
			{
				BuyButton.SetActive(false);
			}

			// LockedButton
			if (LockedButton)
			{
				LockedButton.SetActive(false);
			}
		}
		else
		{
			// Current selected item is locked

			// PlayButton
			if (PlayButton)
			{
				PlayButton.SetActive(false);
			}

			// Check collected coins
			if (MainConfigurationData)
			{
				if (MainConfigurationData.VehiclesConfigurationData)
				{
					// A price equal to the collected coins counts as affordable.
					if (MainConfigurationData.VehiclesConfigurationData.Price[CurrentSelectedItemIndex] <= GameStateManager.GD.CollectedCoins)
					{
						// There is enough coins to unlock/buy the item, so show BuyButton
						// BuyButton
						if (BuyButton)
						{
							BuyButton.SetActive(true);
							Text	text = BuyButton.GetComponentInChildren<Text>();
							text.text = MainConfigurationData.VehiclesConfigurationData.Price[CurrentSelectedItemIndex].ToString();
						}

						// LockedButton
						if (LockedButton)
						{
							LockedButton.SetActive(false);
						}
					}
					else
					{
						// There is no enough coins to unlock/buy the item, so show LockedButton
						// BuyButton
						if (BuyButton)
						{
							BuyButton.SetActive(false);
						}

						// LockedButton
						if (LockedButton)
						{
							LockedButton.SetActive(true);
							Text	text = LockedButton.GetComponentInChildren<Text>();
							text.text = MainConfigurationData.VehiclesConfigurationData.Price[CurrentSelectedItemIndex].ToString();
						}
					}
				}
				else
					Debug.LogError("Vehicles configuration asset is not assigned");
			}
			else
				Debug.LogError("Main configuration asset is not assigned");
		}

		// Set the item name
		for (int n = 0 ; n < ItemNameTextUI.Length ; n++)
		{
			if (ItemNameTextUI[n])
			{
				Text	text = ItemNameTextUI[n].GetComponent<Text>();
				if (text)
				{
					if (MainConfigurationData)
					{
						if (MainConfigurationData.VehiclesConfigurationData)
						{
							// Only Name's length is checked here. TextID is read with the same
							// index and is assumed to be at least as long.
							if (MainConfigurationData.VehiclesConfigurationData.Name.Length > CurrentSelectedItemIndex)
							{
								text.text = LocalizationManager.Instance.GetLocalizedText(MainConfigurationData.VehiclesConfigurationData.TextID[CurrentSelectedItemIndex], GameStateManager.GD.Language, true);
								Font	vehicleNameFont = LocalizationManager.Instance.GetLocalizedFont(GameStateManager.GD.Language, false);
								if (vehicleNameFont)
								{
									text.font = vehicleNameFont;
								}
							}
							else
								Debug.LogError("Current selected item index is out of range");
						}
						else
							Debug.LogError("Vehicles configuration asset is not assigned");
					}
					else
						Debug.LogError("Main configuration asset is not assigned");
				}
			}
		}

		// Set the stars number
		if (MainConfigurationData)
		{
			if (MainConfigurationData.VehiclesConfigurationData)
			{
				if (RSH)
				{
					RSH.UpdateVisual(MainConfigurationData.VehiclesConfigurationData.Rank[CurrentSelectedItemIndex]);
				}
			}
			else
				Debug.LogError("Vehicles configuration asset is not assigned");
		}
		else
			Debug.LogError("Main configuration asset is not assigned");
	}

	// Hide all items
	void HideAllItems()
	{
		for (int i = 0; i < Items.Count; i++)
		{
			Items[i].SetActive(false);
		}
	}

	// Play sound effect
	void PlaySoundEffect()
	{
		if (AS)
		{
			AS.Play();
		}
	}

	// Handle the unlocking of the current vehicle
	public void Buy()
	{
		if (GameStateManager.GD.VehicleInfoList == null)
		{
			Debug.LogError("Vehicle info list do not exist");
			return;
		}

		if (GameStateManager.GD.GetLockingStatus(CurrentSelectedItemIndex) == false)
		{
			Debug.LogError("Vehicle index " + CurrentSelectedItemIndex + " is currntly unlocked");
			return;
		}

		if (MainConfigurationData)
		{
			if (MainConfigurationData.VehiclesConfigurationData == null)
			{
				Debug.LogError("Vehicles configuration asset is not assigned");
				return;
			}
		}
		else
		{
			Debug.LogError("Main configuration asset is not assigned");
			return;
		}

		// This guard keeps the withdrawal below from taking CollectedCoins under zero. The same
		// Price index decides whether ShowCurrentSelectedItem shows BuyButton.
		if (MainConfigurationData.VehiclesConfigurationData.Price[CurrentSelectedItemIndex] > GameStateManager.GD.CollectedCoins)
		{
			Debug.LogError("Not enough coins (Collected: " + GameStateManager.GD.CollectedCoins + ", Price: " + MainConfigurationData.VehiclesConfigurationData.Price[CurrentSelectedItemIndex] + ")");
			return;
		}

		// Unlock vehicle
		GameStateManager.GD.SetLockingStatus(CurrentSelectedItemIndex, false);

		// Withdraw coins
		GameStateManager.GD.CollectedCoins -= MainConfigurationData.VehiclesConfigurationData.Price[CurrentSelectedItemIndex];

		// Google play services - Unlock vehicle achievements
		switch (MainConfigurationData.VehiclesConfigurationData.Name[CurrentSelectedItemIndex])
		{
			case	"L'9irch":
				GooglePlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_1", false);
				break;
			case	"Jawad":
				GooglePlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_2", false);
				break;
			case	"Al Mo9ana3":
				GooglePlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_3", false);
				break;
		}
		// GetLockedVehiclesCount runs after SetLockingStatus has unlocked this car, so the +1
		// reports the locked count before the purchase. For example, 3 locked before buying leaves
		// 2, and 3 is sent.
		GoogleAnalyticsManager.VehiclesUnlocking(GameStateManager.GD.GetLockedVehiclesCount() + 1, MainConfigurationData.VehiclesConfigurationData.Name[CurrentSelectedItemIndex]);
		// This is checked after the unlock, so 0 means this purchase unlocked the last locked
		// vehicle.
		if (GameStateManager.GD.GetLockedVehiclesCount() == 0)
		{
			GooglePlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_ALL_VEHICLES", false);
		}

		// Update UI corresponding to the current selected car
		ShowCurrentSelectedItem();
	}

	// Save the index of the current selected car into game data in order to be selected automatically on next scene resuming
	public void AdjustCarIndexInGameData()
	{
		if (GameStateManager.GD.VehicleInfoList != null)
		{
			// Only an unlocked car is stored, so leaving the screen on a locked car keeps the
			// previously saved index.
			if (GameStateManager.GD.GetLockingStatus(CurrentSelectedItemIndex) == false)
			{
				GameStateManager.GD.CurrentSelectedCarIndex = CurrentSelectedItemIndex;
			}
		}
		else
		{
			Debug.LogError("Vehicle info list do not exist");
		}
	}

	public void SaveGameState()
	{
		GameStateManager.Save();
	}

	// Reset curved world parameters
	void ResetCurving(GameObject GO)
    {
        Renderer renderer = GO.GetComponent<Renderer>();
        if (renderer)
        {
            // sharedMaterials are the material assets themselves, so zeroing curvature here
            // affects every renderer that uses them.
            foreach (Material mat in renderer.sharedMaterials)
            {
                if (mat != null && mat.shader != null && mat.shader.name != null && mat.shader.name.Contains("CurvedWorld"))
                {
                    mat.SetFloat("_CurvatureX", 0f);
                    mat.SetFloat("_CurvatureY", 0f);
                    mat.SetFloat("_CurvatureZ", 0f);
                }
            }
        }
        // Children are handled recursively, so nested parts such as wheels are flattened too.
        for (int n = 0 ; n < GO.transform.childCount ; n++)
        {
            ResetCurving(GO.transform.GetChild(n).gameObject);
        }
    }

	// Function that returns the index of the current selected car
	public int GetCurrentSelectedItemIndex()
	{
		return (CurrentSelectedItemIndex);
	}

	// Method that instantiate a car from prefabs and then pull it out from the scene in order to be used as a showabble item in the car selection list
	GameObject InstantiateItem(GameObject Prefab)
	{
		GameObject	InstantiatedPrefab = Instantiate(Prefab, Vector3.zero, Quaternion.identity);

		if (InstantiatedPrefab)
		{
			// Remove dynamics components
			Destroy(InstantiatedPrefab.GetComponent<Rigidbody>());
			Destroy(InstantiatedPrefab.GetComponent<CapsuleCollider>());
			Destroy(InstantiatedPrefab.GetComponent<BoxCollider>());
			Destroy(InstantiatedPrefab.GetComponent<UnfreezeRotation>());
			Destroy(InstantiatedPrefab.GetComponent<AudioSource>());
			Destroy(InstantiatedPrefab.GetComponent<ObstacleSpeedController>());

			// Reset curved world parameters of the item and its children
			ResetCurving(InstantiatedPrefab);
			

			// Add to car list
			InstantiatedPrefab.transform.parent = CarsGameObject.transform;
			// This multiplies the prefab's own scale. A prefab at scale 2 with the factor 0.5 ends
			// at 1.
			InstantiatedPrefab.transform.localScale *= CarModelsScalingFactor;
			InstantiatedPrefab.transform.localRotation = Quaternion.identity;
			InstantiatedPrefab.transform.localPosition = Vector3.zero;

			// Hide it after
			InstantiatedPrefab.SetActive(false);
		}

		return (InstantiatedPrefab);
	}

	// Mothod that change the main color tint for locked/unlocked item
	void AdjustColor(GameObject GO, bool IsLocked)
	{
		if (GO)
		{
			// Children are handled recursively, so every descendant renderer gets the tint.
			for (int n = 0 ; n < GO.transform.childCount ; n++)
			{
				AdjustColor(GO.transform.GetChild(n).gameObject, IsLocked);
			}

			Renderer renderer = GO.GetComponent<Renderer>();
			if (renderer)
			{
				// The materials property returns per-renderer copies, so the tint changes only
				// this showcase car. The copies are assigned back afterwards.
				Material[] materials = renderer.materials;
				for (int n = 0 ; n < materials.Length ; n++)
				{
					// Only CurvedWorld materials are tinted. Any other shader keeps its own color.
					if (materials[n] != null && materials[n].shader != null && materials[n].shader.name != null && materials[n].shader.name.Contains("CurvedWorld"))
					{
						// Main tint color
						materials[n].SetColor("_MainTint", IsLocked ? ItemLockedColor : ItemUnlockedColor);
					}
				}
				renderer.materials = materials;
			}
		}
	}
}
