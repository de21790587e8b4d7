using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the game data in memory and saves it as JSON under the persistent data path.
/// </summary>
public static class GameStateManager
{
	const string FileName = "GameData.json";

	/// <summary>
	/// Usable before any load: a fresh game data until Load or Create replaces it.
	/// </summary>
	public static GameData GD = new GameData();

	static bool IsDataLoaded = false;

	/// <summary>
	/// The path is read on each call, since the persistent data path may change.
	/// </summary>
	static string GetFilePath()
	{
		return Path.Combine(Application.persistentDataPath, FileName);
	}

	public static void Save()
	{
		try
		{
			File.WriteAllText(GetFilePath(), JsonUtility.ToJson(GD, true));
		}
		catch (System.Exception E)
		{
			Debug.LogError("Unable to save game data: " + E.Message);
		}
	}

	/// <summary>
	/// Answers false when there is no saved file or it cannot be read, leaving GD as it was.
	/// </summary>
	public static bool Load()
	{
		string FilePath = GetFilePath();
		if (!File.Exists(FilePath))
		{
			return false;
		}

		GameData LoadedData = null;
		try
		{
			LoadedData = JsonUtility.FromJson<GameData>(File.ReadAllText(FilePath));
		}
		catch (System.Exception E)
		{
			Debug.LogError("Unable to read game data: " + E.Message);
			return false;
		}

		if (LoadedData == null)
		{
			Debug.LogError("Unable to read game data from " + FilePath);
			return false;
		}

		GD = LoadedData;
		IsDataLoaded = true;
		return true;
	}

	public static bool IsLoaded()
	{
		return IsDataLoaded;
	}

	/// <summary>
	/// Starts new game data, marks the language as not yet chosen and saves it.
	/// </summary>
	public static bool Create(VehiclesConfiguration VehiclesConfigurationData)
	{
		GD = new GameData();
		if (VehiclesConfigurationData)
		{
			InitializeVehicleInfo(VehiclesConfigurationData);
		}
		else
		{
			Debug.LogError("Vehicles configuration asset is not assigned");
		}
		GD.CountryCode = Ads.GetCountryCode();
		FirstTimeSettingLanguageChecker.IsFirstTimeSettingTheLangauge = true;
		Save();
		IsDataLoaded = true;
		return true;
	}

	/// <summary>
	/// Rebuilds the vehicle list with each vehicle's initial lock.
	/// </summary>
	public static void InitializeVehicleInfo(VehiclesConfiguration VehiclesConfigurationData)
	{
		GD.VehicleInfoList = new List<VehicleInfo>();
		ValidateVehicleInfo(VehiclesConfigurationData);
	}

	/// <summary>
	/// Makes the list as long as the configuration's Count: vehicles added since get their initial
	/// lock, and entries past Count are dropped.
	/// </summary>
	public static void ValidateVehicleInfo(VehiclesConfiguration VehiclesConfigurationData)
	{
		if (GD.VehicleInfoList == null)
		{
			GD.VehicleInfoList = new List<VehicleInfo>();
		}

		int Count = VehiclesConfigurationData.Count;
		if (GD.VehicleInfoList.Count > Count)
		{
			GD.VehicleInfoList.RemoveRange(Count, GD.VehicleInfoList.Count - Count);
		}
		for (int i = GD.VehicleInfoList.Count; i < Count; i++)
		{
			VehicleInfo Info = new VehicleInfo();
			Info.IsLocked = VehiclesConfigurationData.IsInitiallyLocked[i];
			GD.VehicleInfoList.Add(Info);
		}
	}
}
