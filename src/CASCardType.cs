/// <summary>
/// Card ranks. Ace to King are 1 to 13, the same numbers BJCard.Number carries; FaceDown is 14, the
/// number of a hidden card.
/// </summary>
public enum CASCardType
{
	NotKnownYet = 0,
	Ace = 1,
	Two = 2,
	Three = 3,
	Four = 4,
	Five = 5,
	Six = 6,
	Seven = 7,
	Eight = 8,
	Nine = 9,
	Ten = 10,
	Jack = 11,
	Queen = 12,
	King = 13,
	FaceDown = 14
}
