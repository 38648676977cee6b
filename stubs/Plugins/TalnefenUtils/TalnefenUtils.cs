// Stands in for the TalnefenUtils helper library: the game calls its extension that turns seconds
// since 1970 into a UTC date.
using System;

namespace TalnefenUtils
{
	public static class DateExtensions
	{
		public static DateTime EpochToUniversalTime(this double epoch)
		{
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(epoch);
		}
	}
}
