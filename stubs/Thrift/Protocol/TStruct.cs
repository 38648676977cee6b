// Replacement for the Apache Thrift C# runtime, written from the game's callers.
namespace Thrift.Protocol
{
	public struct TStruct
	{
		public TStruct(string name)
		{
			Name = name;
		}

		public string Name { get; set; }
	}
}
