/// <summary>
/// UserData.QuestCount keys. Daily counters are QuestData index + 1001 (reset by QuestPopup every day; 1006 and 1007
/// are UserData.eQuest.WATCH_AD and CONTENT_SHARE), lifetime counters are QuestData seq + 2000.
/// </summary>
public class Quest
{
	public enum eQuest
	{
		// 일일
		Login = 1000,
		Fever = 1001,
		RocketLevelUp = 1002,
		RabbitLevelUp = 1003,
		Gacha = 1004,
		RabbitTouch = 1005,
		PlayTime = 1008,
		Gem = 1009,

		// 누적
		NameChange = 2000,
		RabbitOpened = 2001,
		RabbitEvolve = 2002,
		RabbitSeries = 2003,
		BuildRocket3 = 2004,
	}

	public enum eType
	{
		GlobalWolf = 3000,
	}
}
