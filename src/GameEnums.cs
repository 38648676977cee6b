/// <summary>
/// Holds a player-state enum whose only member is OfflineHospital.
/// </summary>
public class GameEnums
{
	public enum TPlayerState
	{
		OfflineHospital
	}
}
