/// <summary>
/// The places of the casino HUD's action buttons.
/// </summary>
public enum ButtonArea
{
	Left,
	Middle,
	Right,
	RightBig,
	Bottom
}
