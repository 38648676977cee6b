// Replacement for the Apache Thrift C# runtime, written from the game's callers.
namespace Thrift.Protocol
{
	public interface TBase
	{
		void Read(TProtocol iprot);
		void Write(TProtocol oprot);
	}
}
