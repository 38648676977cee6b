// Stands in for the Kochava SDK (Kochava): events are not reported anywhere.
public static class Kochava
{
	public static void FireEvent(string eventName, string eventData) { }
}
