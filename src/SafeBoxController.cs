/*
 * Shows how long until the player's safe money expires, as a single rounded-down unit. It hides
 * the timer once that time has passed, and does nothing while no player or socket is set.
 */
using UnityEngine;

public class SafeBoxController : MonoBehaviour {

	private const int HOURS_PER_DAY = 24;
	public const int MINS_PER_HOUR = 60;
	public const int SECS_PER_MIN = 60;
	public const int SECS_PER_HOUR = SECS_PER_MIN * MINS_PER_HOUR;
	public const int SECS_PER_DAY = SECS_PER_HOUR * HOURS_PER_DAY;
	
	public GameObject 	backgroundObj;
	public GameObject	timerLabelObj;
	public UILabel		label;
	public HNPlayer		playerInfo;

	
	public void Update() {
		if (playerInfo == null) {
			return;
		}

		if (SocketsManager.instance == null || 
		    SocketsManager.instance.curSocket == null) {
			return;
		}


		double timeDelaySecToNow = CalculateTimeSpanToNow(playerInfo.Money_in_safe_expire_time);
		if (timeDelaySecToNow < 0) {
			backgroundObj.SetActive(false);
			timerLabelObj.SetActive(false);
		} else {
			backgroundObj.SetActive(true);
			timerLabelObj.SetActive(true);
			// convert the timeDelaySecToNow to readable string.
			string timeStr = null;
			int num = 0;
			// The comparisons are strict: 90000 s shows "1d", 7200 s shows "2h", and exactly 3600
			// s falls through to "60m".
			if (timeDelaySecToNow > SECS_PER_DAY) {
				timeStr = "d";
				num = (int)(timeDelaySecToNow/SECS_PER_DAY);
			} else if (timeDelaySecToNow > SECS_PER_HOUR) {
				timeStr = "h";
				num = (int)(timeDelaySecToNow/SECS_PER_HOUR);
			} else if (timeDelaySecToNow > SECS_PER_MIN) {
				timeStr = "m";
				num = (int)(timeDelaySecToNow/SECS_PER_MIN);
			} else {
				timeStr = "s";
				num = (int)timeDelaySecToNow%SECS_PER_MIN;
			}
			HNLocalizationUtils.SetUILabelText(label, num+timeStr);
		}
	}
	
	public static double CalculateTimeSpanToNow(double timeIntervalSince1970) {
		double timeOffset = 0;
		if (SocketsManager.instance.curSocket != null) {
			timeOffset = SocketsManager.instance.curSocket.serverTimeOffset;
		}
		
		// The expiry is shifted by the server time offset and then compared with the local clock
		// in Unix seconds, so a positive result is the number of seconds left.
		double timestamp = timeIntervalSince1970 - timeOffset;
		double currentTime = Misc.UnixEpoch (System.DateTime.Now);
		
		return timestamp - currentTime;
	}
}
