/// <summary>
/// Enums for Game Center leaderboard scope and time span, invite responses, send modes, match
/// types, photo sizes, connection states, and turn-based outcomes and statuses.
/// </summary>
public enum GK_CollectionType
{
	/// <summary>
	/// Declaration order differs from numeric order: GLOBAL is 1 and FRIENDS is 0, so converting
	/// relies on the explicit values.
	/// </summary>
	GLOBAL = 1,
	FRIENDS = 0,
}

public enum GK_InviteRecipientResponse
{
	Accepted = 0,
	Declined,
	Failed,
	Incompatible,
	UnableToConnect,
	NoAnswer,
}

public enum GK_MatchSendDataMode
{
	RELIABLE = 0,
	UNRELIABLE,
}

public enum GK_MatchType
{
	TurnBased = 0,
	RealTime,
}

public enum GK_PhotoSize
{
	GKPhotoSizeSmall = 0,
	GKPhotoSizeNormal,
}

public enum GK_PlayerConnectionState
{
	Unknown = 0,
	Connected,
	Disconnected,
}

public enum GK_TimeSpan
{
	/// <summary>
	/// Explicit values run upward from TODAY at 0 to ALL_TIME at 2, in reverse of the listed order.
	/// </summary>
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0,
}

public enum GK_TurnBasedMatchOutcome
{
	None = 0,
	Quit,
	Won,
	Lost,
	Tied,
	TimeExpired,
	First,
	Second,
	Third,
	Fourth,
}

public enum GK_TurnBasedMatchStatus
{
	Unknown = 0,
	Open,
	Ended,
	Matching,
}

public enum GK_TurnBasedParticipantStatus
{
	Unknown = 0,
	Invited,
	Declined,
	Matching,
	Active,
	Done,
}
