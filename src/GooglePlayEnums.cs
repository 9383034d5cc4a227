/// <summary>
/// Enums for Google Play ad banner sizes, in-app results, achievement state and type, and
/// leaderboard span, scope and connection state.
/// </summary>
public enum GADBannerSize
{
	/// <summary>
	/// BANNER starts at 1, so 0 is not a size.
	/// </summary>
	BANNER = 1,
	SMART_BANNER,
	FULL_BANNER,
	LEADERBOARD,
	MEDIUM_RECTANGLE,
}

public enum GADInAppResolution
{
	RESOLUTION_SUCCESS = 0,
	RESOLUTION_FAILURE,
	RESOLUTION_INVALID_PRODUCT,
	RESOLUTION_CANCELLED,
}

public enum GPAchievementState
{
	STATE_UNLOCKED = 0,
	STATE_REVEALED,
	STATE_HIDDEN,
}

public enum GPAchievementType
{
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL,
}

public enum GPBoardTimeSpan
{
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0,
}

public enum GPCollectionType
{
	/// <summary>
	/// GLOBAL is 0 and FRIENDS is 1 here, the opposite of GK_CollectionType.
	/// </summary>
	GLOBAL = 0,
	FRIENDS,
}

public enum GPConnectionState
{
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED,
}
