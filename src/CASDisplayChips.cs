/// <summary>
/// Layout of the chip pack list in the buy chips scene.
/// </summary>
public static class CASDisplayChips
{
	/// <summary>
	/// Vertical distance between two chip pack buttons.
	/// </summary>
	public const float buttonHeight = 100f;
}
