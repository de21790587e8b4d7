/*
 * Tests for saving and loading GameData: the file written on a first start and read on the next,
 * vehicle lists matched to the configuration, an out-of-range car index reset to 0, and an
 * unreadable file replaced by new data.
 */
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

public class SavedGameTests : GameTest
{
	[Fact]
	public void FirstStartCreatesTheSaveAndTheNextStartReadsIt()
	{
		Host.Start();
		Run("frames 120");
		Assert.True(File.Exists(Path.Combine(Folder, "GameData.json")));
		Assert.Equal("LanguageSelection", UnityEngine.SceneManagement.SceneManager.ActiveScene);
		// A new save has only the first of the three cars unlocked.
		Assert.Equal(new[] { false, true, true }, GameStateManager.GD.VehicleInfoList.Select(v => v.IsLocked));
		GameStateManager.GD.CollectedCoins = 120;
		GameStateManager.Save();

		// The files survive NewProcess, so the second start reads the 120 coins saved above and
		// goes to the menu.
		NewProcess();
		Host.Start();
		Run("frames 120");
		Assert.Contains("Data has successfully been loaded", Output.ToString());
		Assert.Equal(120, GameStateManager.GD.CollectedCoins);
		Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.ActiveScene);
	}

	[Fact]
	public void ASaveFromAnOlderVersionGetsTheNewVehiclesLockedAndLosesRemovedOnes()
	{
		VehiclesConfiguration vehicles = ScriptableObject.CreateInstance<VehiclesConfiguration>();
		vehicles.Count = 3;
		vehicles.IsInitiallyLocked = new[] { false, true, false };
		GameStateManager.Create(vehicles);
		// Unlocking car 1 and removing car 2 leave a save with fewer cars than the configuration
		// has.
		GameStateManager.GD.SetLockingStatus(1, false);
		GameStateManager.GD.VehicleInfoList.RemoveAt(2);

		// Validation keeps car 1 unlocked and appends car 2 in its initial, unlocked state.
		GameStateManager.ValidateVehicleInfo(vehicles);
		Assert.Equal(new[] { false, false, false }, GameStateManager.GD.VehicleInfoList.Select(v => v.IsLocked));

		vehicles.Count = 2;
		// With the count lowered to 2, the extra entry is dropped.
		GameStateManager.ValidateVehicleInfo(vehicles);
		Assert.Equal(2, GameStateManager.GD.VehicleInfoList.Count);
	}

	[Fact]
	public void ACarIndexOutsideTheGarageBecomesTheFirstCar()
	{
		GameData data = new GameData { CurrentSelectedCarIndex = 3 };
		// For three cars, 3 and -1 fall outside 0 to 2 and become 0, while 2 is kept.
		data.ValidateCurrentSelectedCarIndex(3);
		Assert.Equal(0, data.CurrentSelectedCarIndex);
		data.CurrentSelectedCarIndex = -1;
		data.ValidateCurrentSelectedCarIndex(3);
		Assert.Equal(0, data.CurrentSelectedCarIndex);
		data.CurrentSelectedCarIndex = 2;
		data.ValidateCurrentSelectedCarIndex(3);
		Assert.Equal(2, data.CurrentSelectedCarIndex);
	}

	[Fact]
	public void AnUnreadableSaveIsReplacedByNewData()
	{
		// Written before Start, so loading meets invalid JSON, logs the failure and creates fresh
		// data with a vehicle list.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "GameData.json"), "{ not json");
		Host.Start();
		Assert.Contains("Unable to read game data", Output.ToString());
		Assert.Contains("Data has successfully been created", Output.ToString());
		Assert.NotNull(GameStateManager.GD.VehicleInfoList);
	}
}
