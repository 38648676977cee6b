/// <summary>
/// Rank result codes sent over the wire as integers; OK travels as 1.
/// </summary>
public enum RANK_RESULT_CODE
{
	OK = 1
}
