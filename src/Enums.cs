/// <summary>
/// UserData.Tutorials index; mirrors the UserData.TUTORIAL_* constants (the spelling "Visting" is the one in use).
/// </summary>
public enum eTutorial
{
	Visting = 6,
}

/// <summary>
/// UserData.RocketEvolve value: 0 locked, 1 active (amplification), 2 evolved into the next rocket.
/// </summary>
public enum eState
{
	amplification = 1,
}

/// <summary>
/// Rocket slots (UserData.ROCKET_COUNT); Max is the slot count.
/// </summary>
public enum eRocket
{
	Max = 7,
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
	Sky = 10,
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
