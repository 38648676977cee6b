public enum CASGameCommand
{
	None,
	Hit,
	Stand,
	Fold,
	Check,
	Call,
	Bet,
	AddChips,
	ConfirmAddChips,
	/// <summary>
	/// Asks the server whether chips can be added; the same request as AddChips.
	/// </summary>
	AddChipsSearch = AddChips,
	/// <summary>
	/// Adds the chips, paying wampum if needed; the same request as ConfirmAddChips.
	/// </summary>
	AddChipsExec = ConfirmAddChips
}
