using UnityEngine;

public class LoadGameData : MonoBehaviour
{
	public MainConfiguration MainConfigurationData;
	
	// Use this for initialization
	void Awake ()
	{
		// Guards against reloading when this object's Awake runs again after data is already in
		// memory.
		if(GameStateManager.IsLoaded())
		{
			Debug.Log("Data has been loaded already");
			Debug.Log(GameStateManager.GD);
		}
		else if(GameStateManager.Load())
		{
			Debug.Log("Data has successfully been loaded");
			Debug.Log(GameStateManager.GD);

			// Saves without a city get a fallback value so later code always sees a non-empty
			// SelectedCity.
			if(GameStateManager.GD.SelectedCity == null || GameStateManager.GD.SelectedCity == string.Empty)
			{
				GameStateManager.GD.SelectedCity = "Casablanca";
			}

			// A null vehicle list is rebuilt from configuration; an existing list is only
			// validated against it.
			if(GameStateManager.GD.VehicleInfoList == null)
			{
				// Future version of game data may include additional vehicles, which will lead to importing game data
				// created by an old version of the game will result in an empty vehicle info list, compared to what we
				// have in vehicles configuration data. That is why we check for empty vehicle info list, and once
				// discovered, we instatiate it again from the vehicles configuration data
				Debug.LogError("Vehicle info list do not exist, creating a new one");
				if(MainConfigurationData)
				{
					if(MainConfigurationData.VehiclesConfigurationData)
					{
						GameStateManager.InitializeVehicleInfo(MainConfigurationData.VehiclesConfigurationData);
					}
					else
					{
						Debug.LogError("Vehicles configuration asset is not assigned");
					}
				}
				else
				{
					Debug.LogError("Main configuration asset is not assigned");
				}
			}
			else
			{
				// Validate vehicle info
				if(MainConfigurationData)
				{
					if(MainConfigurationData.VehiclesConfigurationData)
					{
						GameStateManager.ValidateVehicleInfo(MainConfigurationData.VehiclesConfigurationData);
					}
					else
					{
						Debug.LogError("Vehicles configuration asset is not assigned");
					}
				}
				else
				{
					Debug.LogError("Main configuration asset is not assigned");
				}
			}
		}
		else if(GameStateManager.Create(MainConfigurationData.VehiclesConfigurationData))
		{
			Debug.Log("Data has successfully been created");
			Debug.Log(GameStateManager.GD);
		}
		else
		{
			Debug.Log("Data could not be created");
		}
	}
}
