using UnityEngine;

/// <summary>
/// Error ids that the push messaging service reports through OnGCMError.
/// </summary>
public class GCMConstants
{
	/// <summary>
	/// The phone does not have Google Play services installed or enabled.
	/// </summary>
	public const string ERROR_SERVICE_NOT_AVAILABLE = "SERVICE_NOT_AVAILABLE"; // Because the phone does not have Google Play service installed or enabled.
	/// <summary>
	/// The phone has no Google account added, so registration fails.
	/// </summary>
	public const string ERROR_ACCOUNT_MISSING = "ACCOUNT_MISSING"; //  Apps (including SMS app) using GCM should have a Google account added to the phone. If the phone has no accounts (for example, if the user has not added a Google account yet), the registration operation will fail with this error.
	/// <summary>
	/// The phone is not signed into the user's Google account, so registration fails.
	/// </summary>
	public const string ERROR_AUTHENTICATION_FAILED = "AUTHENTICATION_FAILED"; //  If the user's phone is running Gingerbread (Android 2.3) or higher, the phone also needs to be signed into that user's Google Account when they launch the app. If the phone is not signed in, the registration operation will fail with this error. In this case, you should update your UI to prompt the user to sign in. Note that, starting with Ice Cream Sandwich (Android 4.0), the Google Account is automatically signed in when the user signs into the phone for the first time.
	/// <summary>
	/// The sender ID is missing or not one of the application's authorized senders.
	/// </summary>
	public const string ERROR_INVALID_SENDER = "INVALID_SENDER"; // This error happens if the senderID parameter is missing or if it contains a value that is not associated with the application's authorized senders. Confirm that the sender ID is correct. See Setting Up the GCM Environment.
	/// <summary>
	/// Too many applications on the phone are registered for push with the same sender ID.
	/// </summary>
	public const string ERROR_PHONE_REGISTRATION_ERROR = "PHONE_REGISTRATION_ERROR"; // This error happens if the device has installed too many applications that use GCM. A phone must associate no more than 100 applications with each sender ID. If a phone is associated with 100 applications using GCM, the next application that attempts to register with GCM will fail immediately with this error. These 100 applications do not have to be sent by the same server. Note that uninstalling an application with GCM does not free up its spot.
	public const string ERROR_INVALID_PARAMETERS = "INVALID_PARAMETERS";
}
