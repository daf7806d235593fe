/*
 * Enums shared across the project for camera capture, plus-button styling, permissions, activity
 * results, in-app products, license checks, dialogs, months, social providers and push services.
 * None of them has any behaviour.
 */
using UnityEngine;



public enum AN_CameraCaptureType {
	Thumbnail,
	FullSizePhoto
}

public enum AN_PlusBtnSize {
	SIZE_SMALL,
	SIZE_MEDIUM,
	SIZE_TALL,
	SIZE_STANDARD
}

public enum AN_PlusBtnAnnotation 
{
	ANNOTATION_NONE,
	ANNOTATION_BUBBLE,
	ANNOTATION_INLINE
}

public enum AN_Bool {
	Yes,
	No
}

/// <summary>
/// Some enums give explicit numbers so that an incoming integer code can be cast straight to the
/// enum. Reordering or renumbering their members would change that mapping.
/// </summary>
public enum AN_PermissionState {
	PERMISSION_GRANTED = 0,
	PERMISSION_DENIED = -1
}

public enum AndroidCameraImageFormat {
	JPG,
	PNG
}
public enum AdroidActivityResultCodes {
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1
}

public enum AN_InAppType {
	Consumable,
	NonConsumable,
	Subscription
}


/// <summary>
/// These numbers run from 0 to 9 in order, so any integer outside that range casts to an unnamed
/// value.
/// </summary>
public enum AN_LicenseRequestResult {
	RESULT_LICENSED = 0,
	RESULT_RETRY = 1,
	RESULT_NOT_LICENSED = 2,
	ERROR_CHECK_IN_PROGRESS = 3,
	ERROR_INVALID_PACKAGE_NAME = 4,
	ERROR_INVALID_PUBLIC_KEY = 5,
	ERROR_MISSING_PERMISSION = 6,
	ERROR_NON_MATCHING_UID = 7,
	ERROR_NOT_MARKET_MANAGED = 8,
	ERROR_UNKNOWN = 9
}


public enum AndroidDialogResult {
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
};


public enum AN_SoomlaEventType {
	SOOMLA_EVENT_STARTED = 1,
	SOOMLA_EVENT_FINISHED = 2,
	SOOMLA_EVENT_CNACELED = 3,
	SOOMLA_EVENT_FAILED = 4
}

public enum AndroidMonth {
	JANUARY,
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
	DECEMBER
}

public enum AN_SoomlaSocialProvider {
	FACEBOOK = 1,
	TWITTER = 2,
	GOOGLE = 3,
	INSTAGRAM = 4
}

public enum AN_PushNotificationService {
	Google,
	OneSignal,
	Parse
}
