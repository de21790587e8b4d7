/*
 * Nearby initialization outcomes; Success is 0, so a default-initialized value reads as Success.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
	public enum InitializationStatus
	{
		Success,
		VersionUpdateRequired,
		InternalError
	}
}
