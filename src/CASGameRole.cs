/// <summary>
/// Distinguishes the two roles at the table: player or dealer.
/// </summary>
public enum CASGameRole
{
	Player,
	Dealer
}
