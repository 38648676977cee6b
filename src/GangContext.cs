using System.Collections.Generic;

/// <summary>
/// The gang shown in the gang hideout: its members and the holders of its three titles.
/// </summary>
public class GangContext
{
	private static GangContext mInstance;

	public List<TPlayer> members = new List<TPlayer>();
	public long topKillerId;
	public long topSpenderId;
	public long topRobberId;

	public static GangContext Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new GangContext();
			}
			return mInstance;
		}
	}
}
