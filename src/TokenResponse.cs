/// <summary>
/// A BaseResponse that adds a TokenInfo reachable through Token.
/// </summary>
public class TokenResponse : BaseResponse
{
	public TokenInfo Token { get; set; }
}
