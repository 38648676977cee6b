// Replacement for the Apache Thrift C# runtime, written from the game's callers.
namespace Thrift.Protocol
{
	public class TProtocolException : TException
	{
		public TProtocolException(string message) : base(message)
		{
		}
	}
}
