using UnityEngine;

/// <summary>
/// Rules, timings and formats of the casino.
/// </summary>
public static class CASSettings
{
	/// <summary>
	/// An ace counts AceMinValue, or AceMaxValue when the hand stays at or below BlackJackValue.
	/// </summary>
	public const int AceMinValue = 1;
	public const int AceMaxValue = 11;
	/// <summary>
	/// The best hand total; above it a hand is bust.
	/// </summary>
	public const int BlackJackValue = 21;

	/// <summary>
	/// Set when the last tutorial level is done, and removed when the lobby grants the tutorial
	/// bonus.
	/// </summary>
	public const string PlayerFirstTimePlayKey = "CASPlayerFirstTimePlay";

	public const float ShowWaitingIndicatorDelaySecs = 1f;
	public const float TimeCardsAreInFlightSecs = 0.5f;

	/// <summary>
	/// The chair under the opponent follows the avatar's size, which is larger for women.
	/// </summary>
	public static readonly Vector3 MaleChairPosition = Vector3.zero;
	public static readonly Vector3 MaleChairScale = Vector3.one;
	public static readonly Vector3 FemaleChairPosition = Vector3.zero;
	public static readonly Vector3 FemaleChairScale = Vector3.one * CharacterBaseController.AvatarScaleRatioForGender(true);

	public static string FormattedString(long amount)
	{
		return CASNumberUtil.FormatNumber(amount, CASNumberFormat.Normal);
	}

	public static string AbbreviatedLargeFormattedString(long amount)
	{
		return CASNumberUtil.FormatNumber(amount, CASNumberFormat.NormalUntilMillion);
	}

	/// <summary>
	/// The clothing categories left off the casino's avatars, out of those asked for: all of them.
	/// </summary>
	public static string[] GetIgnoredCategories(string[] categories)
	{
		return categories;
	}

	/// <summary>
	/// Clothes of the tutorial dealer, a woman: the default dressing as JSON, the form
	/// CASPlayer.CreatePlayer reads.
	/// </summary>
	public static string GetNPCClothes()
	{
		return MiniJSON.JsonEncode(GameUtils.GetDefaultDressing(true));
	}
}
