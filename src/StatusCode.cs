/// <summary>
/// Result codes, with only Success, value 1, defined.
/// </summary>
public enum StatusCode
{
	Success = 1,
}
