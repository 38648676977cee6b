// Replacement for the Apache Thrift C# runtime, written from the game's callers.
using System;

namespace Thrift
{
	public class TException : Exception
	{
		public TException(string message) : base(message)
		{
		}
	}
}
