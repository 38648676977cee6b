using UnityEngine;

/// <summary>
/// Log of the casino screens, through HNDebug.
/// </summary>
public static class CASDebug
{
	public static void Log(string message)
	{
		HNDebug.Log(message);
	}

	public static void LogWarning(string message)
	{
		HNDebug.LogWarning(message);
	}

	public static void LogError(string message)
	{
		HNDebug.LogError(message);
	}

	public static void LogError(string message, Object context)
	{
		HNDebug.LogError(message, context);
	}
}
