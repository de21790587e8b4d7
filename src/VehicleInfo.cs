/// <summary>
/// Saved state of one vehicle; its index in the saved list is its index in the vehicles
/// configuration.
/// </summary>
[System.Serializable]
public class VehicleInfo
{
	public bool IsLocked = true;
}
