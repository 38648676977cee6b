// Replacement for the Apache Thrift C# runtime, written from the game's callers.
using System;
using System.Buffers.Binary;
using System.Text;
using Thrift.Transport;

namespace Thrift.Protocol
{
	// Big-endian binary encoding: a field is its type byte and i16 id, a struct ends with a Stop
	// byte, a container header is its element type byte(s) and an i32 count, a string or binary an
	// i32 length and its bytes (UTF-8 for text).
	public class TBinaryProtocol : TProtocol
	{
		private readonly TTransport trans;
		private readonly byte[] buf = new byte[8];

		public TBinaryProtocol(TTransport trans)
		{
			this.trans = trans;
		}

		public override void WriteStructBegin(TStruct struc)
		{
		}

		public override void WriteStructEnd()
		{
		}

		public override void WriteFieldBegin(TField field)
		{
			WriteByte((byte)field.Type);
			WriteI16(field.ID);
		}

		public override void WriteFieldEnd()
		{
		}

		public override void WriteFieldStop()
		{
			WriteByte((byte)TType.Stop);
		}

		public override void WriteListBegin(TList list)
		{
			WriteByte((byte)list.ElementType);
			WriteI32(list.Count);
		}

		public override void WriteListEnd()
		{
		}

		public override void WriteMapBegin(TMap map)
		{
			WriteByte((byte)map.KeyType);
			WriteByte((byte)map.ValueType);
			WriteI32(map.Count);
		}

		public override void WriteMapEnd()
		{
		}

		public override void WriteBool(bool b)
		{
			WriteByte(b ? (byte)1 : (byte)0);
		}

		public override void WriteByte(byte b)
		{
			buf[0] = b;
			trans.Write(buf, 0, 1);
		}

		public override void WriteI16(short i16)
		{
			BinaryPrimitives.WriteInt16BigEndian(buf, i16);
			trans.Write(buf, 0, 2);
		}

		public override void WriteI32(int i32)
		{
			BinaryPrimitives.WriteInt32BigEndian(buf, i32);
			trans.Write(buf, 0, 4);
		}

		public override void WriteI64(long i64)
		{
			BinaryPrimitives.WriteInt64BigEndian(buf, i64);
			trans.Write(buf, 0, 8);
		}

		public override void WriteDouble(double d)
		{
			WriteI64(BitConverter.DoubleToInt64Bits(d));
		}

		public override void WriteString(string s)
		{
			WriteBinary(Encoding.UTF8.GetBytes(s));
		}

		public override void WriteBinary(byte[] b)
		{
			WriteI32(b.Length);
			trans.Write(b, 0, b.Length);
		}

		public override void ReadStructBegin()
		{
		}

		public override void ReadStructEnd()
		{
		}

		public override TField ReadFieldBegin()
		{
			TType type = (TType)ReadByte();
			if (type == TType.Stop)
			{
				return new TField(string.Empty, TType.Stop, 0);
			}
			return new TField(string.Empty, type, ReadI16());
		}

		public override void ReadFieldEnd()
		{
		}

		public override TList ReadListBegin()
		{
			TType elementType = (TType)ReadByte();
			return new TList(elementType, ReadSize());
		}

		public override void ReadListEnd()
		{
		}

		public override TSet ReadSetBegin()
		{
			TType elementType = (TType)ReadByte();
			return new TSet(elementType, ReadSize());
		}

		public override void ReadSetEnd()
		{
		}

		public override TMap ReadMapBegin()
		{
			TType keyType = (TType)ReadByte();
			TType valueType = (TType)ReadByte();
			return new TMap(keyType, valueType, ReadSize());
		}

		public override void ReadMapEnd()
		{
		}

		public override bool ReadBool()
		{
			// Any nonzero byte reads as true in this stub, where Thrift's C# binary protocol
			// counts only 1 as true.
			return ReadByte() != 0;
		}

		public override byte ReadByte()
		{
			trans.ReadAll(buf, 0, 1);
			return buf[0];
		}

		public override short ReadI16()
		{
			trans.ReadAll(buf, 0, 2);
			return BinaryPrimitives.ReadInt16BigEndian(buf);
		}

		public override int ReadI32()
		{
			trans.ReadAll(buf, 0, 4);
			return BinaryPrimitives.ReadInt32BigEndian(buf);
		}

		public override long ReadI64()
		{
			trans.ReadAll(buf, 0, 8);
			return BinaryPrimitives.ReadInt64BigEndian(buf);
		}

		public override double ReadDouble()
		{
			return BitConverter.Int64BitsToDouble(ReadI64());
		}

		public override string ReadString()
		{
			return Encoding.UTF8.GetString(ReadBinary());
		}

		public override byte[] ReadBinary()
		{
			byte[] b = new byte[ReadSize()];
			trans.ReadAll(b, 0, b.Length);
			return b;
		}

		private int ReadSize()
		{
			int size = ReadI32();
			if (size < 0)
			{
				throw new TProtocolException("Negative length: " + size);
			}
			return size;
		}
	}
}
