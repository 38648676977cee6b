// Replacement for the Apache Thrift C# runtime, written from the game's callers.
using System.Collections.Generic;

namespace Thrift.Collections
{
	public class THashSet<T> : HashSet<T>
	{
	}
}
