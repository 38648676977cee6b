/// <summary>
/// Two-value gender enum, with Male as 0 and Female as 1 implicitly.
/// </summary>
public enum Gender
{
	Male,
	Female
}
