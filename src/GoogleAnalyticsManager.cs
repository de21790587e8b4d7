/// <summary>
/// Sends the game's analytics events.
/// </summary>
public static class GoogleAnalyticsManager
{
	/// <summary>
	/// Sends the vehicle's name with the count of vehicles locked before it was bought.
	/// </summary>
	public static void VehiclesUnlocking(int LockedCount, string VehicleName)
	{
		Analytics.LogEvent("Vehicles Unlocking", "Unlock", VehicleName, LockedCount);
	}
}
