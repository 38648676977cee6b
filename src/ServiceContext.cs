using System.Collections;

/// <summary>
/// The account service's session: its id, and the data stored with it (the Facebook token among
/// others).
/// </summary>
public class ServiceContext
{
	public string session_id;
	public Hashtable custom_session_data;
}
