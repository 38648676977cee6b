// Replacement for the Apache Thrift C# runtime, written from the game's callers.
namespace Thrift.Protocol
{
	public struct TList
	{
		public TList(TType elementType, int count)
		{
			ElementType = elementType;
			Count = count;
		}

		public TType ElementType { get; set; }
		public int Count { get; set; }
	}
}
