// Replacement for the Apache Thrift C# runtime, written from the game's callers.
using System.IO;

namespace Thrift.Transport
{
	public class TStreamTransport : TTransport
	{
		private readonly Stream input;
		private readonly Stream output;

		public TStreamTransport(Stream input, Stream output)
		{
			this.input = input;
			this.output = output;
		}

		public override int Read(byte[] buf, int off, int len)
		{
			return input.Read(buf, off, len);
		}

		public override void Write(byte[] buf, int off, int len)
		{
			output.Write(buf, off, len);
		}
	}
}
