/// <summary>
/// Outcome of a hand for one player.
/// </summary>
public enum Result
{
	Win,
	Lose,
	Push
}
