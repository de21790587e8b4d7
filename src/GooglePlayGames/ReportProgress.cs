/*
 * Progress-report signature: an ID, a double progress value and a callback taking a bool result.
 */
namespace GooglePlayGames
{
	internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
