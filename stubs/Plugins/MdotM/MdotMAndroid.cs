// Stands in for the MdotM Android ads plugin (MdotMAndroid): no ad network is reached, no ad shows.
public static class MdotMAndroid
{
	public static void init(string appKey, int refreshInterval, bool testMode, bool enableCaching) { }
}
