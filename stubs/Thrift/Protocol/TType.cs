// Replacement for the Apache Thrift C# runtime, written from the game's callers.
namespace Thrift.Protocol
{
	public enum TType : byte
	{
		Stop = 0,
		Void = 1,
		Bool = 2,
		Byte = 3,
		Double = 4,
		I16 = 6,
		I32 = 8,
		I64 = 10,
		String = 11,
		// Text fields are declared UTF8 by the callers and read with ReadString: on the wire a
		// string is a string, so both names carry the string type code.
		UTF8 = String,
		Struct = 12,
		Map = 13,
		Set = 14,
		List = 15
	}
}
