/// <summary>
/// Number display modes. Normal is first, so it is the default value, 0.
/// </summary>
public enum CASNumberFormat
{
	Normal,
	NormalUntilMillion,
	MaxThreeDigits
}
