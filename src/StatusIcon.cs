/// <summary>
/// Two icon kinds, BetIcon then HitIcon, with implicit values 0 and 1.
/// </summary>
public enum StatusIcon
{
	BetIcon,
	HitIcon
}
