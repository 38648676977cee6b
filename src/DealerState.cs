/// <summary>
/// Two-valued enum for whether a side is the Dealer or NonDealer.
/// </summary>
public enum DealerState
{
	Dealer,
	NonDealer
}
