/// <summary>
/// What the tutorial does when a tip is shown.
/// </summary>
public enum CASTipEvent
{
	None,
	BetAnte,
	ShowOpponentStatusBox,
	ShowPlayerStatusBox,
	DealFourCards,
	HighlightDealerIcon,
	PlayerAction,
	OpponentAction,
	ShowDown,
	ShowHandResult
}
