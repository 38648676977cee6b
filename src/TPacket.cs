/*
 * Wraps a message envelope (message ID, session and reserve IDs, an opaque byte payload with a
 * compression flag, an IP string and a double time) for a Thrift protocol. It uses the same flag
 * scheme as the other structs: setters mark __isset, Read assigns through the setters, and Write
 * emits only flagged, non-null fields. Field IDs run from 2 to 8, with Reserve_id at ID 7 although
 * it is declared third, so wire order follows the IDs, not the declaration order. The payload
 * bytes are carried unchanged: this class neither compresses nor expands them, and Is_compressed
 * only records a flag.
 */
using System;
using System.Text;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class TPacket : TBase
{
	private int _msg_id;
	private long _session_id;
	private long _reserve_id;
	/// <summary>
	/// The setter stores the array reference without copying, so changes the caller later makes to
	/// that array show up in the next Write.
	/// </summary>
	private byte[] _msg_payload;
	private bool _is_compressed;
	private string _ip;
	/// <summary>
	/// Written as a Double in field 8; the code does not interpret its unit.
	/// </summary>
	private double _hub_received_time;

	public TPacket.Isset __isset;

	public TPacket()
	{
	}

	public int Msg_id
	{
		get
		{
			return this._msg_id;
		}
		set
		{
			this.__isset.msg_id = true;
			this._msg_id = value;
		}
	}

	public long Session_id
	{
		get
		{
			return this._session_id;
		}
		set
		{
			this.__isset.session_id = true;
			this._session_id = value;
		}
	}

	public long Reserve_id
	{
		get
		{
			return this._reserve_id;
		}
		set
		{
			this.__isset.reserve_id = true;
			this._reserve_id = value;
		}
	}

	public byte[] Msg_payload
	{
		get
		{
			return this._msg_payload;
		}
		set
		{
			this.__isset.msg_payload = true;
			this._msg_payload = value;
		}
	}

	public bool Is_compressed
	{
		get
		{
			return this._is_compressed;
		}
		set
		{
			this.__isset.is_compressed = true;
			this._is_compressed = value;
		}
	}

	public string Ip
	{
		get
		{
			return this._ip;
		}
		set
		{
			this.__isset.ip = true;
			this._ip = value;
		}
	}

	public double Hub_received_time
	{
		get
		{
			return this._hub_received_time;
		}
		set
		{
			this.__isset.hub_received_time = true;
			this._hub_received_time = value;
		}
	}

	/// <summary>
	/// Handles IDs 2 to 8; any other ID, including 1, falls to the default branch and is skipped.
	/// Values absent from the stream keep their earlier contents.
	/// </summary>
	public void Read(TProtocol iprot)
	{
		iprot.ReadStructBegin();
		while (true)
		{
			TField tfield = iprot.ReadFieldBegin();
			if (tfield.Type == TType.Stop)
			{
				break;
			}
			short id = tfield.ID;
			switch (id)
			{
				case 2:
					if (tfield.Type != TType.I32)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Msg_id = iprot.ReadI32();
					}
					break;
				case 3:
					if (tfield.Type != TType.I64)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Session_id = iprot.ReadI64();
					}
					break;
				case 4:
					// Thrift binary data travels under the String wire type, so ReadBinary is
					// paired with TType.String here and WriteBinary in Write; the bytes are not
					// decoded as text.
					if (tfield.Type != TType.String)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Msg_payload = iprot.ReadBinary();
					}
					break;
				case 5:
					if (tfield.Type != TType.Bool)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Is_compressed = iprot.ReadBool();
					}
					break;
				case 6:
					if (tfield.Type != TType.UTF8)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Ip = iprot.ReadString();
					}
					break;
				case 7:
					if (tfield.Type != TType.I64)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						// Dispatch is by ID, so the order of cases does not matter and fields may
						// arrive in any order.
						this.Reserve_id = iprot.ReadI64();
					}
					break;
				case 8:
					if (tfield.Type != TType.Double)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Hub_received_time = iprot.ReadDouble();
					}
					break;
				default:
					TProtocolUtil.Skip(iprot, tfield.Type);
					break;
			}
			iprot.ReadFieldEnd();
		}
		iprot.ReadStructEnd();
	}

	/// <summary>
	/// Emits flagged fields in ID order 2 through 8, so Reserve_id comes after Ip on the wire, then
	/// the stop marker and the struct end.
	/// </summary>
	public void Write(TProtocol oprot)
	{
		TStruct struc = new TStruct("TPacket");
		oprot.WriteStructBegin(struc);
		TField field = new TField();
		if (this.__isset.msg_id)
		{
			field.Name = "msg_id";
			field.Type = TType.I32;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(this.Msg_id);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.session_id)
		{
			field.Name = "session_id";
			field.Type = TType.I64;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			oprot.WriteI64(this.Session_id);
			oprot.WriteFieldEnd();
		}
		// A null payload is skipped even when flagged, but an empty array is non-null and is
		// written as zero-length binary, which a reader receives as flagged.
		if (this.Msg_payload != null && this.__isset.msg_payload)
		{
			field.Name = "msg_payload";
			field.Type = TType.String;
			field.ID = 4;
			oprot.WriteFieldBegin(field);
			oprot.WriteBinary(this.Msg_payload);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.is_compressed)
		{
			field.Name = "is_compressed";
			field.Type = TType.Bool;
			field.ID = 5;
			oprot.WriteFieldBegin(field);
			oprot.WriteBool(this.Is_compressed);
			oprot.WriteFieldEnd();
		}
		if (this.Ip != null && this.__isset.ip)
		{
			field.Name = "ip";
			field.Type = TType.UTF8;
			field.ID = 6;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(this.Ip);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.reserve_id)
		{
			field.Name = "reserve_id";
			field.Type = TType.I64;
			field.ID = 7;
			oprot.WriteFieldBegin(field);
			oprot.WriteI64(this.Reserve_id);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.hub_received_time)
		{
			field.Name = "hub_received_time";
			field.Type = TType.Double;
			field.ID = 8;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(this.Hub_received_time);
			oprot.WriteFieldEnd();
		}
		oprot.WriteFieldStop();
		oprot.WriteStructEnd();
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder("TPacket(");
		stringBuilder.Append("Msg_id: ");
		stringBuilder.Append(this.Msg_id);
		stringBuilder.Append(",Session_id: ");
		stringBuilder.Append(this.Session_id);
		stringBuilder.Append(",Reserve_id: ");
		stringBuilder.Append(this.Reserve_id);
		stringBuilder.Append(",Msg_payload: ");
		// The array goes through Append(object), so the text is the array's type name rather than
		// its bytes.
		stringBuilder.Append((object)this.Msg_payload);
		stringBuilder.Append(",Is_compressed: ");
		stringBuilder.Append(this.Is_compressed);
		stringBuilder.Append(",Ip: ");
		stringBuilder.Append(this.Ip);
		stringBuilder.Append(",Hub_received_time: ");
		// StringBuilder formats the double with the current culture, so the decimal separator can
		// vary between machines.
		stringBuilder.Append(this.Hub_received_time);
		stringBuilder.Append(")");
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Presence flags in the same shape as the properties; every flag starts false.
	/// </summary>
	[Serializable]
	public struct Isset
	{
		public bool msg_id;

		public bool session_id;

		public bool reserve_id;

		public bool msg_payload;

		public bool is_compressed;

		public bool ip;

		public bool hub_received_time;
	}
}
