/// <summary>
/// A BaseResponse that adds a ServiceContext reachable through Context.
/// </summary>
public class UserInfoResponse : BaseResponse
{
	public ServiceContext Context { get; set; }
}
