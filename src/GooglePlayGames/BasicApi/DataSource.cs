/*
 * Read policy taken by the events and saved-game fetch and open methods, valued 0 and 1.
 */
namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly
	}
}
