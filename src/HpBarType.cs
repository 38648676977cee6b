/// <summary>
/// Names two bars, player (0) and opponent (1), using the default numbering.
/// </summary>
public enum HpBarType
{
	player,
	opponent
}
