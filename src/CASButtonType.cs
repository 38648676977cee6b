/// <summary>
/// What a CASGamePlayButton does when tapped; its label is the string "CASINO_" + the name in upper
/// case with words split by '_' (CollectWinnings: CASINO_COLLECT_WINNINGS).
/// </summary>
public enum CASButtonType
{
	None,
	Fold,
	Check,
	Bet,
	Call,
	Raise,
	Hit,
	Stand,
	ConfirmBet,
	ConfirmRaise,
	CollectWinnings,
	NextHand,
	EndGame,
	WaitHand,
	LoadGameResult,
	OpponentLeft,
	AddChips,
	ConfirmAddChips
}
