/// <summary>
/// Which navigation bar layout is shown: the saloon's, the saloon's during a competition, or a
/// gang hideout's.
/// </summary>
public enum NavBarType
{
	Saloon,
	Competition,
	MyGang,
	OthersGang,
	NPCGang
}
