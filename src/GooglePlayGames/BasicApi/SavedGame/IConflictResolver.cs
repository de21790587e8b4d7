/*
 * Resolver through which a conflict handler submits its chosen saved-game metadata.
 */
namespace GooglePlayGames.BasicApi.SavedGame
{
	public interface IConflictResolver
	{
		void ChooseMetadata(ISavedGameMetadata chosenMetadata);
	}
}
