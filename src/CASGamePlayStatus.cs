/// <summary>
/// Play states running from none through playing and end of hand to finished.
/// </summary>
public enum CASGamePlayStatus
{
	None,
	Playing,
	EndOfHand,
	Finished
}
