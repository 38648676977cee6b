/// <summary>
/// Holds one token string as a public field.
/// </summary>
public class TokenInfo
{
	public string token;
}
