/*
 * Carries a rank's level, title and point totals across a Thrift protocol using the same flag
 * scheme: setters mark __isset, Read assigns fields 1 to 4 through the setters, and Write emits
 * only flagged fields, with Rank_title also required to be non-null. For example, after only
 * Rank_level = 3 and Max_points = 100 are set, Write emits fields 1 and 3 followed by the stop
 * marker.
 */
using System;
using System.Text;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class TMissionRankInfo : TBase
{
	private int _rank_level;

	private string _rank_title;

	private int _max_points;

	private int _current_points;

	/// <summary>
	/// All four flags start false on construction, so nothing is written until a property is
	/// assigned or read from a stream.
	/// </summary>
	public TMissionRankInfo.Isset __isset;

	public TMissionRankInfo()
	{
	}

	public int Rank_level
	{
		get
		{
			return this._rank_level;
		}
		set
		{
			this.__isset.rank_level = true;
			this._rank_level = value;
		}
	}

	public string Rank_title
	{
		get
		{
			return this._rank_title;
		}
		set
		{
			this.__isset.rank_title = true;
			this._rank_title = value;
		}
	}

	public int Max_points
	{
		get
		{
			return this._max_points;
		}
		set
		{
			this.__isset.max_points = true;
			this._max_points = value;
		}
	}

	public int Current_points
	{
		get
		{
			return this._current_points;
		}
		set
		{
			this.__isset.current_points = true;
			this._current_points = value;
		}
	}

	/// <summary>
	/// Fields missing from the stream keep their previous values and flags; a wrong wire type or
	/// any ID outside 1 to 4 is skipped so the stream stays aligned.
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
				case 1:
					if (tfield.Type != TType.I32)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Rank_level = iprot.ReadI32();
					}
					break;
				case 2:
					if (tfield.Type != TType.UTF8)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						// The title travels as a UTF8 field with ID 2, matching the type and ID
						// Write uses.
						this.Rank_title = iprot.ReadString();
					}
					break;
				case 3:
					if (tfield.Type != TType.I32)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Max_points = iprot.ReadI32();
					}
					break;
				case 4:
					if (tfield.Type != TType.I32)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Current_points = iprot.ReadI32();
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

	public void Write(TProtocol oprot)
	{
		TStruct struc = new TStruct("TMissionRankInfo");
		oprot.WriteStructBegin(struc);
		TField field = new TField();
		if (this.__isset.rank_level)
		{
			field.Name = "rank_level";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(this.Rank_level);
			oprot.WriteFieldEnd();
		}
		// A flagged but null title is left out, so a reader leaves its own Rank_title unset.
		if (this.Rank_title != null && this.__isset.rank_title)
		{
			field.Name = "rank_title";
			field.Type = TType.UTF8;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(this.Rank_title);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.max_points)
		{
			field.Name = "max_points";
			field.Type = TType.I32;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(this.Max_points);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.current_points)
		{
			field.Name = "current_points";
			field.Type = TType.I32;
			field.ID = 4;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(this.Current_points);
			oprot.WriteFieldEnd();
		}
		oprot.WriteFieldStop();
		oprot.WriteStructEnd();
	}

	/// <summary>
	/// Prints all four fields regardless of flags. A fresh instance gives
	/// TMissionRankInfo(Rank_level: 0,Rank_title: ,Max_points: 0,Current_points: 0), since a null
	/// string appends nothing.
	/// </summary>
	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder("TMissionRankInfo(");
		stringBuilder.Append("Rank_level: ");
		stringBuilder.Append(this.Rank_level);
		stringBuilder.Append(",Rank_title: ");
		stringBuilder.Append(this.Rank_title);
		stringBuilder.Append(",Max_points: ");
		stringBuilder.Append(this.Max_points);
		stringBuilder.Append(",Current_points: ");
		stringBuilder.Append(this.Current_points);
		stringBuilder.Append(")");
		return stringBuilder.ToString();
	}

	[Serializable]
	public struct Isset
	{
		public bool rank_level;

		public bool rank_title;

		public bool max_points;

		public bool current_points;
	}
}
