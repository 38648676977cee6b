/// <summary>
/// Three chip arrangements: decreasing, high values centered, or high values on the ends.
/// </summary>
public enum CASChipLayout
{
	Decreasing,
	HighValuesInCenter,
	HighValuesOnEnds
}
