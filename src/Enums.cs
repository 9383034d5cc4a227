/// <summary>
/// UserData.Tutorials index; mirrors the UserData.TUTORIAL_* constants (the spelling "Visting" is the one in use).
/// </summary>
public enum eTutorial
{
	Wolf = 0,
	Turtle,
	Space,
	Rainbow,
	Interior,
	Mars,
	Visting,
	Cloth,
	Mission,
	VisitHand,
	UseItem,
	Gem999,
	ChangeNickname,
	Patch170804,
	SellRabbit,
	RabbitEvolve,
	RocketEvolve,
	Ranking,
}

/// <summary>
/// UserData.RocketEvolve value: 0 locked, 1 active (amplification), 2 evolved into the next rocket.
/// </summary>
public enum eState
{
	locked = 0,
	amplification,
	evolved,
}

/// <summary>
/// Rocket slots (UserData.ROCKET_COUNT); Max is the slot count.
/// </summary>
public enum eRocket
{
	Rocket0 = 0,
	Rocket1,
	Rocket2,
	Rocket3,
	Rocket4,
	Rocket5,
	Rocket6,
	Max,
}

/// <summary>
/// RoomInteriorPanel pool index and Show(index); Max is the pool count.
/// </summary>
public enum eInteriorPopup
{
	Interior = 0,
	Rabbit,
	Max,
}

/// <summary>
/// UserData.Accessory group index; mirrors the UserInfo.ACCESSORY_* constants.
/// </summary>
public enum eAccessory
{
	Glasses = 0,
	Hat = 1,
	Neck = 2,
	Rabbit = 3,
	Sky = 10,
	Hill = 11,
	Flower = 20,
}

/// <summary>
/// TopMenuPanel.menu index.
/// </summary>
public enum eTopMenu
{
	Capsule = 0,
}

/// <summary>
/// UserData.QuestCount keys that keep the highest planet index a rocket has reached.
/// </summary>
public enum eQuestAchievement
{
	EarthRefine = 3001,
	JupiterBalance,
	SaturnConcentrate,
	NeptuneProduction,
}
