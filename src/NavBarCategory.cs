/// <summary>
/// What the navigation bar's rank button shows: the ladder rank or the competition rank.
/// </summary>
public enum NavBarCategory
{
	Ladder,
	Competition
}
