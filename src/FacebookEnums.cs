/// <summary>
/// Enums for Facebook request states, gender, HTTP methods, permission status, profile image sizes
/// and request actions.
/// </summary>
public enum FB_AppRequestState
{
	Pending = 0,
	Deleted,
}

public enum FB_Gender
{
	/// <summary>
	/// Gender starts at 1, so 0 matches neither value.
	/// </summary>
	Male = 1,
	Female,
}

public enum FB_HttpMethod
{
	GET = 0,
	POST,
	DELETE,
}

public enum FB_PermissionStatus
{
	Granted = 0,
	Declined,
}

public enum FB_ProfileImageSize
{
	large = 0,
	normal,
	small,
	square,
}

public enum FB_RequestActionType
{
	Send = 0,
	AskFor,
	Turn,
	Undefined,
}
