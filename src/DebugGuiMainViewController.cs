/// <summary>
/// The main debug screen; eventIsBlocked is on while the debug popup slides in or out.
/// </summary>
public class DebugGuiMainViewController : HNViewController
{
	public bool eventIsBlocked;
}
