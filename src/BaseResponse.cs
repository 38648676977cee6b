/// <summary>
/// Response base type holding a single StatusInfo status with public get and set.
/// </summary>
public class BaseResponse
{
	public StatusInfo Status { get; set; }
}
