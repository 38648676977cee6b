/// <summary>
/// Plain holder that pairs a numeric status code with a message string.
/// </summary>
public class StatusInfo
{
	public int status_code;
	public string message;
}
