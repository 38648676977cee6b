/// <summary>
/// Card suits in the order of CASCard's identifiers and letters ("?CDHS"). The lower-case names
/// are part of the card texture names.
/// </summary>
public enum CASCardSuit
{
	NotKnownYet = 0,
	Clubs = 1,
	Diamonds = 2,
	Hearts = 3,
	Spades = 4,
	FaceDown = 5
}
