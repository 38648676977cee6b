/// <summary>
/// The desktop player has no vibrator, so a vibration does nothing.
/// </summary>
public static class HNVibrator
{
	public static void Vibrate()
	{
	}
}
