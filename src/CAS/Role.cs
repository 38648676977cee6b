namespace CAS
{
	/// <summary>
	/// Seat at the casino table, seen from the local player. None is the default, meaning no seat.
	/// </summary>
	public enum Role
	{
		None,
		Me,
		Opponent
	}
}
