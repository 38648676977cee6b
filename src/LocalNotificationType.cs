using System;
	
/// <summary>
/// Local notification type constants
/// </summary>
public class LocalNotificationType
{
	/// <summary>
	/// Type well energy is full
	/// </summary>
	public const int ENERGY_FULL = 1;
		
	/// <summary>
	/// Type for safe box expire or overflow alert
	/// </summary>
	public const int SAFE_EXPIRE = 2;
	
	public const int SERVER_SCHEDULE = 3;
	
	public const int BHL_EXPIRED = 4;
	
	public const int GUN_EXPIRE = 5;
		
	/// <summary>
	/// Maps a local alert type to the type code the server uses for remote notifications.
	/// SERVER_SCHEDULE and any unknown type map to 0.
	/// </summary>
	public static int ConvertLocalNotificationTypeToApnsType(int localNotificationType){
		switch(localNotificationType) {
			case ENERGY_FULL:
				return 6;
			case SAFE_EXPIRE:
				return 14;
			case BHL_EXPIRED:
				return 20;
			case GUN_EXPIRE:
				return 23;
			default:
				return 0;
		}
	}
}
