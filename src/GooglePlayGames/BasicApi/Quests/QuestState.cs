/*
 * Quest lifecycle states numbered from 1, from Upcoming through Expired and Failed.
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
