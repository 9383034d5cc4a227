/// <summary>
/// Integer-backed enums used with the Android native plugin layer. Each member's position or
/// explicit value fixes the number it maps to, so reordering members changes those numbers.
/// </summary>
public enum AN_Bool
{
	/// <summary>
	/// Yes is 0 and No is 1, the reverse of the usual false/true integers, so a native int must be
	/// cast against these values.
	/// </summary>
	Yes = 0,
	No,
}

public enum AN_CameraCaptureType
{
	Thumbnail = 0,
	FullSizePhoto,
}

public enum AN_InAppType
{
	Consumable = 0,
	NonConsumable,
	Subscription,
}

public enum AN_LicenseRequestResult
{
	RESULT_LICENSED = 0,
	RESULT_RETRY,
	RESULT_NOT_LICENSED,
	ERROR_CHECK_IN_PROGRESS,
	ERROR_INVALID_PACKAGE_NAME,
	ERROR_INVALID_PUBLIC_KEY,
	ERROR_MISSING_PERMISSION,
	ERROR_NON_MATCHING_UID,
	ERROR_NOT_MARKET_MANAGED,
	ERROR_UNKNOWN,
}

public enum AN_PermissionState
{
	/// <summary>
	/// Granted is 0 and denied is -1, the same values Android's PackageManager uses for permission
	/// checks.
	/// </summary>
	PERMISSION_GRANTED = 0,
	PERMISSION_DENIED = -1,
}

public enum AN_PlusBtnAnnotation
{
	ANNOTATION_NONE = 0,
	ANNOTATION_BUBBLE,
	ANNOTATION_INLINE,
}

public enum AN_PlusBtnSize
{
	SIZE_SMALL = 0,
	SIZE_MEDIUM,
	SIZE_TALL,
	SIZE_STANDARD,
}

public enum AN_PushNotificationService
{
	Google = 0,
	OneSignal,
	Parse,
}

public enum AN_SoomlaEventType
{
	/// <summary>
	/// Numbering starts at 1, so 0 maps to no event.
	/// </summary>
	SOOMLA_EVENT_STARTED = 1,
	SOOMLA_EVENT_FINISHED,
	SOOMLA_EVENT_CNACELED,
	SOOMLA_EVENT_FAILED,
}

public enum AN_SoomlaSocialProvider
{
	FACEBOOK = 1,
	TWITTER,
	GOOGLE,
	INSTAGRAM,
}

public enum AdroidActivityResultCodes
{
	/// <summary>
	/// These match Android's Activity result codes: OK is -1, canceled is 0, and user codes start
	/// at 1.
	/// </summary>
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
}

public enum AndroidCameraImageFormat
{
	JPG = 0,
	PNG,
}

public enum AndroidDialogResult
{
	YES = 0,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED,
}

public enum AndroidMonth
{
	/// <summary>
	/// Months count from 0, so JANUARY is 0 and DECEMBER is 11.
	/// </summary>
	JANUARY = 0,
	FEBRUARY,
	MARCH,
	APRIL,
	MAY,
	JUNE,
	JULY,
	AUGUST,
	SEPTEMBER,
	OCTOBER,
	NOVEMBER,
	DECEMBER,
}
