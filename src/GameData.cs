using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved game. Public fields only, so it is written and read as JSON.
/// </summary>
[System.Serializable]
public class GameData
{
	public string Language = string.Empty;
	public string SelectedCity = string.Empty;
	public string CountryCode = string.Empty;
	public int CollectedCoins;
	public int CurrentSelectedCarIndex;
	public bool isFirstTimeFBLogin = true;

	/// <summary>
	/// Null until built from the vehicles configuration.
	/// </summary>
	public List<VehicleInfo> VehicleInfoList;

	/// <summary>
	/// An index outside 0 to Count - 1 becomes 0, the first car.
	/// </summary>
	public void ValidateCurrentSelectedCarIndex(int Count)
	{
		if (CurrentSelectedCarIndex < 0 || CurrentSelectedCarIndex >= Count)
		{
			CurrentSelectedCarIndex = 0;
		}
	}

	/// <summary>
	/// A vehicle without saved info counts as locked.
	/// </summary>
	public bool GetLockingStatus(int Index)
	{
		if (VehicleInfoList != null && Index >= 0 && Index < VehicleInfoList.Count && VehicleInfoList[Index] != null)
		{
			return VehicleInfoList[Index].IsLocked;
		}
		return true;
	}

	public void SetLockingStatus(int Index, bool IsLocked)
	{
		if (VehicleInfoList != null && Index >= 0 && Index < VehicleInfoList.Count && VehicleInfoList[Index] != null)
		{
			VehicleInfoList[Index].IsLocked = IsLocked;
		}
		else
		{
			Debug.LogError("No vehicle info for index " + Index);
		}
	}

	public int GetLockedVehiclesCount()
	{
		int LockedCount = 0;
		if (VehicleInfoList != null)
		{
			for (int i = 0; i < VehicleInfoList.Count; i++)
			{
				if (GetLockingStatus(i))
				{
					LockedCount++;
				}
			}
		}
		return LockedCount;
	}
}
