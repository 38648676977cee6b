/// <summary>
/// Holds location updates back during a duel. The desktop player has no location service, so
/// there are no updates to hold back.
/// </summary>
public class HNLocationManagerGeneric
{
	public static void Pause()
	{
	}

	public static void Resume()
	{
	}
}
