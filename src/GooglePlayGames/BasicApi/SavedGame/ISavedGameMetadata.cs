/*
 * Read-only view of one saved game's descriptive data, including whether it is currently open.
 */
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public interface ISavedGameMetadata
	{
		bool IsOpen
		{
			get;
		}

		string Filename
		{
			get;
		}

		string Description
		{
			get;
		}

		string CoverImageURL
		{
			get;
		}

		TimeSpan TotalTimePlayed
		{
			get;
		}

		DateTime LastModifiedTimestamp
		{
			get;
		}
	}
}
