/// <summary>
/// The levels that belong to the casino.
/// </summary>
public static class CASScenes
{
	private static readonly string[] CasinoLevels = { "CASLobbyScene", "CASMainGame", "CASFAQScene" };

	public static bool IsCasinoLevel(string levelName)
	{
		return System.Array.IndexOf(CasinoLevels, levelName) >= 0;
	}
}
