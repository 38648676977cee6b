/// <summary>
/// The reasons in BJGameResult.Why that the game screen treats apart, as the server numbers them
/// for the player who receives the result (BJWhy). Any other reason is a show down.
/// </summary>
public enum GameResultReason
{
	OpponentQuit = (int)BJWhy.GAME_ABORTED,
	OpponentFold = (int)BJWhy.OPPONENT_FOLDED,
	MeFold = (int)BJWhy.PLAYER_FOLDED,
	OpponentBusted = (int)BJWhy.OPPONENT_INSTA_BUSTED,
	MeBusted = (int)BJWhy.PLAYER_INSTA_BUSTED
}
