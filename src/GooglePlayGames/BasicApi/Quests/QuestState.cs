/*
 * Quest lifecycle states numbered 1 to 6, Upcoming through Failed.
 */
namespace GooglePlayGames.BasicApi.Quests
{
	public enum QuestState
	{
		Upcoming = 1,
		Open,
		Accepted,
		Completed,
		Expired,
		Failed
	}
}
