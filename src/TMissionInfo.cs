/*
 * Holds one mission's record and moves it to and from a Thrift protocol stream. Every property
 * setter marks a matching flag in __isset, Read walks the incoming fields by numeric ID and
 * assigns them through those setters, and Write emits only the fields whose flag is set (and, for
 * strings, the nested boss description and the list, whose value is also non-null). Field IDs 1 to
 * 19 and their wire types in Read must stay in step with those in Write, or a round trip loses
 * fields. ToString formats every field whether flagged or not.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class TMissionInfo : TBase
{
	/// <summary>
	/// Backing fields hold only values; whether a field takes part in Write is decided by its flag
	/// in __isset, so an int that holds 0 but was assigned is still written, while one never
	/// assigned is not.
	/// </summary>
	private int _mission_id;
	private int _mission_slot;
	private string _boss_name;
	private MissionState _mission_state;
	private MissionStepType _mission_step_type;
	private string _mission_step_desc;
	private string _mission_step_progress_desc;
	private string _pre_mission_step_desc;
	private string _mission_boss_img_slug;
	/// <summary>
	/// This and the next long are written as I64 fields 10 and 11; the code stores them as given
	/// and does not interpret their unit.
	/// </summary>
	private long _mission_activate_count_time;
	private long _mission_expire_count_time;
	/// <summary>
	/// Nested struct carried as field 12 through its own Read and Write.
	/// </summary>
	private TMissionBossDesc _mission_boss_desc;
	private MISSION_TYPE _type;
	private int _mission_current_count;
	private int _mission_total_count;
	private int _mission_last_count;
	private int _mission_price;
	private bool _is_beginner;
	/// <summary>
	/// Carried as a Thrift list of structs, field 19; a null list is not written even when its flag
	/// is set.
	/// </summary>
	private List<MissionDescription> _descriptions;

	/// <summary>
	/// Public mutable struct of presence flags. Being a value type, every flag starts false, so a
	/// freshly constructed instance writes only the stop marker; a caller can clear a flag directly
	/// to leave that field out of Write without touching its value.
	/// </summary>
	public TMissionInfo.Isset __isset;

	/// <summary>
	/// Leaves every field at its default: numbers and enums 0, bools false, references null, and
	/// every flag false.
	/// </summary>
	public TMissionInfo()
	{
	}

	public int Mission_id
	{
		get
		{
			return this._mission_id;
		}
		set
		{
			// Every setter in this class follows this pattern of flag first, then value. Assigning
			// a default value still marks the field present; assigning null to a reference still
			// sets the flag, but Write checks for null as well and emits nothing.
			this.__isset.mission_id = true;
			this._mission_id = value;
		}
	}

	public int Mission_slot
	{
		get
		{
			return this._mission_slot;
		}
		set
		{
			this.__isset.mission_slot = true;
			this._mission_slot = value;
		}
	}

	public string Boss_name
	{
		get
		{
			return this._boss_name;
		}
		set
		{
			this.__isset.boss_name = true;
			this._boss_name = value;
		}
	}

	public MissionState Mission_state
	{
		get
		{
			return this._mission_state;
		}
		set
		{
			this.__isset.mission_state = true;
			this._mission_state = value;
		}
	}

	public MissionStepType Mission_step_type
	{
		get
		{
			return this._mission_step_type;
		}
		set
		{
			this.__isset.mission_step_type = true;
			this._mission_step_type = value;
		}
	}

	public string Mission_step_desc
	{
		get
		{
			return this._mission_step_desc;
		}
		set
		{
			this.__isset.mission_step_desc = true;
			this._mission_step_desc = value;
		}
	}

	public string Mission_step_progress_desc
	{
		get
		{
			return this._mission_step_progress_desc;
		}
		set
		{
			this.__isset.mission_step_progress_desc = true;
			this._mission_step_progress_desc = value;
		}
	}

	public string Pre_mission_step_desc
	{
		get
		{
			return this._pre_mission_step_desc;
		}
		set
		{
			this.__isset.pre_mission_step_desc = true;
			this._pre_mission_step_desc = value;
		}
	}

	public string Mission_boss_img_slug
	{
		get
		{
			return this._mission_boss_img_slug;
		}
		set
		{
			this.__isset.mission_boss_img_slug = true;
			this._mission_boss_img_slug = value;
		}
	}

	public long Mission_activate_count_time
	{
		get
		{
			return this._mission_activate_count_time;
		}
		set
		{
			this.__isset.mission_activate_count_time = true;
			this._mission_activate_count_time = value;
		}
	}

	public long Mission_expire_count_time
	{
		get
		{
			return this._mission_expire_count_time;
		}
		set
		{
			this.__isset.mission_expire_count_time = true;
			this._mission_expire_count_time = value;
		}
	}

	public TMissionBossDesc Mission_boss_desc
	{
		get
		{
			return this._mission_boss_desc;
		}
		set
		{
			this.__isset.mission_boss_desc = true;
			this._mission_boss_desc = value;
		}
	}

	public MISSION_TYPE Type
	{
		get
		{
			return this._type;
		}
		set
		{
			this.__isset.type = true;
			this._type = value;
		}
	}

	public int Mission_current_count
	{
		get
		{
			return this._mission_current_count;
		}
		set
		{
			this.__isset.mission_current_count = true;
			this._mission_current_count = value;
		}
	}

	public int Mission_total_count
	{
		get
		{
			return this._mission_total_count;
		}
		set
		{
			this.__isset.mission_total_count = true;
			this._mission_total_count = value;
		}
	}

	public int Mission_last_count
	{
		get
		{
			return this._mission_last_count;
		}
		set
		{
			this.__isset.mission_last_count = true;
			this._mission_last_count = value;
		}
	}

	public int Mission_price
	{
		get
		{
			return this._mission_price;
		}
		set
		{
			this.__isset.mission_price = true;
			this._mission_price = value;
		}
	}

	public bool Is_beginner
	{
		get
		{
			return this._is_beginner;
		}
		set
		{
			this.__isset.is_beginner = true;
			this._is_beginner = value;
		}
	}

	public List<MissionDescription> Descriptions
	{
		get
		{
			return this._descriptions;
		}
		set
		{
			this.__isset.descriptions = true;
			this._descriptions = value;
		}
	}

	/// <summary>
	/// Expects the protocol at the start of a struct and reads fields until the stop marker. It
	/// does not reset values or flags first, so fields absent from the stream keep whatever this
	/// instance already held and stay flagged if they were before.
	/// </summary>
	public void Read(TProtocol iprot)
	{
		iprot.ReadStructBegin();
		while (true)
		{
			// Each field header carries a wire type and an ID; the stop type ends the loop before
			// any ReadFieldEnd is called for it.
			TField tfield = iprot.ReadFieldBegin();
			if (tfield.Type == TType.Stop)
			{
				break;
			}
			short id = tfield.ID;
			switch (id)
			{
				case 1:
					// When the wire type differs from the expected one the value is skipped, which
					// keeps the stream aligned for the next header, and the property is left
					// unchanged and unflagged. For example, field 1 arriving as I64 is skipped and
					// Mission_id keeps its previous value.
					if (tfield.Type != TType.I32)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Mission_id = iprot.ReadI32();
					}
					break;
				case 2:
					if (tfield.Type != TType.I32)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Mission_slot = iprot.ReadI32();
					}
					break;
				case 3:
					if (tfield.Type != TType.UTF8)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Boss_name = iprot.ReadString();
					}
					break;
				case 4:
					if (tfield.Type != TType.I32)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						// Enums travel as raw int32 and are cast; a C# enum cast does not
						// validate, so a number with no declared MissionState member is stored as
						// is.
						this.Mission_state = (MissionState)iprot.ReadI32();
					}
					break;
				case 5:
					if (tfield.Type != TType.I32)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Mission_step_type = (MissionStepType)iprot.ReadI32();
					}
					break;
				case 6:
					if (tfield.Type != TType.UTF8)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Mission_step_desc = iprot.ReadString();
					}
					break;
				case 7:
					if (tfield.Type != TType.UTF8)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Mission_step_progress_desc = iprot.ReadString();
					}
					break;
				case 8:
					if (tfield.Type != TType.UTF8)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Pre_mission_step_desc = iprot.ReadString();
					}
					break;
				case 9:
					if (tfield.Type != TType.UTF8)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Mission_boss_img_slug = iprot.ReadString();
					}
					break;
				case 10:
					if (tfield.Type != TType.I64)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Mission_activate_count_time = iprot.ReadI64();
					}
					break;
				case 11:
					if (tfield.Type != TType.I64)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Mission_expire_count_time = iprot.ReadI64();
					}
					break;
				case 12:
					if (tfield.Type != TType.Struct)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						// A fresh instance replaces any earlier one, and its own Read consumes the
						// nested struct up to and including its stop marker.
						this.Mission_boss_desc = new TMissionBossDesc();
						this.Mission_boss_desc.Read(iprot);
					}
					break;
				case 13:
					if (tfield.Type != TType.I32)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Type = (MISSION_TYPE)iprot.ReadI32();
					}
					break;
				case 14:
					if (tfield.Type != TType.I32)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Mission_current_count = iprot.ReadI32();
					}
					break;
				case 15:
					if (tfield.Type != TType.I32)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Mission_total_count = iprot.ReadI32();
					}
					break;
				case 16:
					if (tfield.Type != TType.I32)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Mission_last_count = iprot.ReadI32();
					}
					break;
				case 17:
					if (tfield.Type != TType.I32)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Mission_price = iprot.ReadI32();
					}
					break;
				case 18:
					if (tfield.Type != TType.Bool)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						this.Is_beginner = iprot.ReadBool();
					}
					break;
				case 19:
					if (tfield.Type != TType.List)
					{
						TProtocolUtil.Skip(iprot, tfield.Type);
					}
					else
					{
						// A new list replaces any previous contents. The list header's Count
						// decides how many elements are read, each through
						// MissionDescription.Read; a count of 0 yields an empty but flagged list,
						// which Write sends back as an empty list.
						this.Descriptions = new List<MissionDescription>();
						TList tlist = iprot.ReadListBegin();
						for (int i = 0; i < tlist.Count; i++)
						{
							MissionDescription missionDescription = new MissionDescription();
							missionDescription = new MissionDescription();
							missionDescription.Read(iprot);
							this.Descriptions.Add(missionDescription);
						}
						iprot.ReadListEnd();
					}
					break;
				// Any other ID (0, negative or above 19) is skipped whole, so extra fields from a
				// sender with a larger schema are ignored rather than breaking the read.
				default:
					TProtocolUtil.Skip(iprot, tfield.Type);
					break;
			}
			// Called after every handled or skipped field so each ReadFieldBegin is paired with an
			// end in the protocol's bookkeeping.
			iprot.ReadFieldEnd();
		}
		iprot.ReadStructEnd();
	}

	/// <summary>
	/// Writes the flagged fields in ascending ID order, then a field stop marker and the struct
	/// end, in the layout Read above expects.
	/// </summary>
	public void Write(TProtocol oprot)
	{
		TStruct struc = new TStruct("TMissionInfo");
		oprot.WriteStructBegin(struc);
		// One TField is reused for every field; Name, Type and ID are all overwritten before each
		// WriteFieldBegin, so nothing from the previous field carries over.
		TField field = new TField();
		if (this.__isset.mission_id)
		{
			field.Name = "mission_id";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(this.Mission_id);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.mission_slot)
		{
			field.Name = "mission_slot";
			field.Type = TType.I32;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(this.Mission_slot);
			oprot.WriteFieldEnd();
		}
		// Reference fields need both a non-null value and the flag. A flagged null writes nothing,
		// so a reader leaves that field unset.
		if (this.Boss_name != null && this.__isset.boss_name)
		{
			field.Name = "boss_name";
			field.Type = TType.UTF8;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(this.Boss_name);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.mission_state)
		{
			field.Name = "mission_state";
			field.Type = TType.I32;
			field.ID = 4;
			oprot.WriteFieldBegin(field);
			// Enums are cast to int for the I32 slot, mirroring the cast in Read.
			oprot.WriteI32((int)this.Mission_state);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.mission_step_type)
		{
			field.Name = "mission_step_type";
			field.Type = TType.I32;
			field.ID = 5;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32((int)this.Mission_step_type);
			oprot.WriteFieldEnd();
		}
		if (this.Mission_step_desc != null && this.__isset.mission_step_desc)
		{
			field.Name = "mission_step_desc";
			field.Type = TType.UTF8;
			field.ID = 6;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(this.Mission_step_desc);
			oprot.WriteFieldEnd();
		}
		if (this.Mission_step_progress_desc != null && this.__isset.mission_step_progress_desc)
		{
			field.Name = "mission_step_progress_desc";
			field.Type = TType.UTF8;
			field.ID = 7;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(this.Mission_step_progress_desc);
			oprot.WriteFieldEnd();
		}
		if (this.Pre_mission_step_desc != null && this.__isset.pre_mission_step_desc)
		{
			field.Name = "pre_mission_step_desc";
			field.Type = TType.UTF8;
			field.ID = 8;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(this.Pre_mission_step_desc);
			oprot.WriteFieldEnd();
		}
		if (this.Mission_boss_img_slug != null && this.__isset.mission_boss_img_slug)
		{
			field.Name = "mission_boss_img_slug";
			field.Type = TType.UTF8;
			field.ID = 9;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(this.Mission_boss_img_slug);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.mission_activate_count_time)
		{
			field.Name = "mission_activate_count_time";
			field.Type = TType.I64;
			field.ID = 10;
			oprot.WriteFieldBegin(field);
			oprot.WriteI64(this.Mission_activate_count_time);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.mission_expire_count_time)
		{
			field.Name = "mission_expire_count_time";
			field.Type = TType.I64;
			field.ID = 11;
			oprot.WriteFieldBegin(field);
			oprot.WriteI64(this.Mission_expire_count_time);
			oprot.WriteFieldEnd();
		}
		if (this.Mission_boss_desc != null && this.__isset.mission_boss_desc)
		{
			field.Name = "mission_boss_desc";
			field.Type = TType.Struct;
			field.ID = 12;
			oprot.WriteFieldBegin(field);
			// The nested struct writes its own struct begin, fields and stop marker inside this
			// field.
			this.Mission_boss_desc.Write(oprot);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.type)
		{
			field.Name = "type";
			field.Type = TType.I32;
			field.ID = 13;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32((int)this.Type);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.mission_current_count)
		{
			field.Name = "mission_current_count";
			field.Type = TType.I32;
			field.ID = 14;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(this.Mission_current_count);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.mission_total_count)
		{
			field.Name = "mission_total_count";
			field.Type = TType.I32;
			field.ID = 15;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(this.Mission_total_count);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.mission_last_count)
		{
			field.Name = "mission_last_count";
			field.Type = TType.I32;
			field.ID = 16;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(this.Mission_last_count);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.mission_price)
		{
			field.Name = "mission_price";
			field.Type = TType.I32;
			field.ID = 17;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(this.Mission_price);
			oprot.WriteFieldEnd();
		}
		if (this.__isset.is_beginner)
		{
			field.Name = "is_beginner";
			field.Type = TType.Bool;
			field.ID = 18;
			oprot.WriteFieldBegin(field);
			oprot.WriteBool(this.Is_beginner);
			oprot.WriteFieldEnd();
		}
		if (this.Descriptions != null && this.__isset.descriptions)
		{
			field.Name = "descriptions";
			field.Type = TType.List;
			field.ID = 19;
			oprot.WriteFieldBegin(field);
			// The list header records element type Struct and the count taken from the list at
			// this moment, so the list must not change size while it is being written.
			oprot.WriteListBegin(new TList(TType.Struct, this.Descriptions.Count));
			using (List<MissionDescription>.Enumerator enumerator = this.Descriptions.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					MissionDescription missionDescription = enumerator.Current;
					// Each element serializes itself, so elements must be non-null because Write
					// is called on every one.
					missionDescription.Write(oprot);
				}
			}
			oprot.WriteListEnd();
			oprot.WriteFieldEnd();
		}
		// The stop marker is what Read's loop waits for; without it a reader would keep parsing
		// into whatever data follows.
		oprot.WriteFieldStop();
		oprot.WriteStructEnd();
	}

	/// <summary>
	/// Ignores the flags, so unset fields show their defaults. A null string appends nothing and
	/// shows blank after its label, while a null boss description shows as &lt;null&gt;.
	/// </summary>
	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder("TMissionInfo(");
		stringBuilder.Append("Mission_id: ");
		stringBuilder.Append(this.Mission_id);
		stringBuilder.Append(",Mission_slot: ");
		stringBuilder.Append(this.Mission_slot);
		stringBuilder.Append(",Boss_name: ");
		stringBuilder.Append(this.Boss_name);
		stringBuilder.Append(",Mission_state: ");
		stringBuilder.Append(this.Mission_state);
		stringBuilder.Append(",Mission_step_type: ");
		stringBuilder.Append(this.Mission_step_type);
		stringBuilder.Append(",Mission_step_desc: ");
		stringBuilder.Append(this.Mission_step_desc);
		stringBuilder.Append(",Mission_step_progress_desc: ");
		stringBuilder.Append(this.Mission_step_progress_desc);
		stringBuilder.Append(",Pre_mission_step_desc: ");
		stringBuilder.Append(this.Pre_mission_step_desc);
		stringBuilder.Append(",Mission_boss_img_slug: ");
		stringBuilder.Append(this.Mission_boss_img_slug);
		stringBuilder.Append(",Mission_activate_count_time: ");
		stringBuilder.Append(this.Mission_activate_count_time);
		stringBuilder.Append(",Mission_expire_count_time: ");
		stringBuilder.Append(this.Mission_expire_count_time);
		stringBuilder.Append(",Mission_boss_desc: ");
		stringBuilder.Append((this.Mission_boss_desc == null) ? "<null>" : this.Mission_boss_desc.ToString());
		stringBuilder.Append(",Type: ");
		stringBuilder.Append(this.Type);
		stringBuilder.Append(",Mission_current_count: ");
		stringBuilder.Append(this.Mission_current_count);
		stringBuilder.Append(",Mission_total_count: ");
		stringBuilder.Append(this.Mission_total_count);
		stringBuilder.Append(",Mission_last_count: ");
		stringBuilder.Append(this.Mission_last_count);
		stringBuilder.Append(",Mission_price: ");
		stringBuilder.Append(this.Mission_price);
		stringBuilder.Append(",Is_beginner: ");
		stringBuilder.Append(this.Is_beginner);
		stringBuilder.Append(",Descriptions: ");
		// The list is appended as an object, so the text is List<T>.ToString, which gives its type
		// name rather than its elements.
		stringBuilder.Append(this.Descriptions);
		stringBuilder.Append(")");
		return stringBuilder.ToString();
	}

	/// <summary>
	/// One flag per property, named after the wire field names used in Write.
	/// </summary>
	[Serializable]
	public struct Isset
	{
		public bool mission_id;

		public bool mission_slot;

		public bool boss_name;

		public bool mission_state;

		public bool mission_step_type;

		public bool mission_step_desc;

		public bool mission_step_progress_desc;

		public bool pre_mission_step_desc;

		public bool mission_boss_img_slug;

		public bool mission_activate_count_time;

		public bool mission_expire_count_time;

		public bool mission_boss_desc;

		public bool type;

		public bool mission_current_count;

		public bool mission_total_count;

		public bool mission_last_count;

		public bool mission_price;

		public bool is_beginner;

		public bool descriptions;
	}
}
