/*
 * Carries ten fields describing one player, including a raw byte array, two enum values and a
 * nested badge struct, and serialises them with a Thrift protocol. Setters record presence in
 * __isset. Write emits only flagged fields, and for the string, byte-array and nested-struct
 * fields it also requires a non-null reference. Read fills the object through those same setters
 * and hands the nested badge to its own Read, so the caller only needs to supply a positioned
 * protocol. Field IDs 1 to 10 are the wire contract and must not be renumbered.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TGangPlayerBrief : TBase
{
  private long _id;
  private string _name;
  private int _level;
  private int _bounty;
  private bool _is_female;
  private byte[] _dressing;
  private PLAYER_STATE _state;
  private TBadgeInfo _badge_info;
  private GANG_ROLE _gang_role;
  private double _join_time;

  /// <summary>
  /// All flags start false. A value-type field such as Level reads 0 both when unset and when set
  /// to 0, so only the flag tells the two apart.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool id;
    public bool name;
    public bool level;
    public bool bounty;
    public bool is_female;
    public bool dressing;
    public bool state;
    public bool badge_info;
    public bool gang_role;
    public bool join_time;
  }

  public TGangPlayerBrief() {
  }

  public long Id {
    get {
      return _id;
    }
    set {
      __isset.id = true;
      this._id = value;
    }
  }

  public string Name {
    get {
      return _name;
    }
    set {
      __isset.name = true;
      this._name = value;
    }
  }

  public int Level {
    get {
      return _level;
    }
    set {
      __isset.level = true;
      this._level = value;
    }
  }

  public int Bounty {
    get {
      return _bounty;
    }
    set {
      __isset.bounty = true;
      this._bounty = value;
    }
  }

  public bool Is_female {
    get {
      return _is_female;
    }
    set {
      __isset.is_female = true;
      this._is_female = value;
    }
  }

  public byte[] Dressing {
    get {
      return _dressing;
    }
    set {
      __isset.dressing = true;
      this._dressing = value;
    }
  }

  public PLAYER_STATE State {
    get {
      return _state;
    }
    set {
      __isset.state = true;
      this._state = value;
    }
  }

  public TBadgeInfo Badge_info {
    get {
      return _badge_info;
    }
    set {
      __isset.badge_info = true;
      this._badge_info = value;
    }
  }

  public GANG_ROLE Gang_role {
    get {
      return _gang_role;
    }
    set {
      __isset.gang_role = true;
      this._gang_role = value;
    }
  }

  public double Join_time {
    get {
      return _join_time;
    }
    set {
      __isset.join_time = true;
      this._join_time = value;
    }
  }

  /// <summary>
  /// Exposed as a field, so callers can read or reset individual flags directly.
  /// </summary>
  public Isset __isset;

  /// <summary>
  /// Loops over incoming fields until Stop, skipping any field whose ID is unknown or whose wire
  /// type differs from the expected one. Values already held are not cleared first, so a reused
  /// instance keeps the fields the stream leaves out.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I64) {
            Id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Bounty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Bool) {
            Is_female = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          // Byte arrays travel under the String wire type while text fields use UTF8, so the tag
          // checked here differs from the one checked for Name.
          if (field.Type == TType.String) {
            Dressing = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          // The raw integer is cast to the enum without a range check, so a value with no named
          // member is kept as that number.
          if (field.Type == TType.I32) {
            State = (PLAYER_STATE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.Struct) {
            // A fresh instance is made each time, so any earlier Badge_info object is replaced
            // rather than updated.
            Badge_info = new TBadgeInfo();
            Badge_info.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.I32) {
            Gang_role = (GANG_ROLE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Double) {
            Join_time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes flagged fields in ID order and closes with the Stop marker. Unflagged fields are absent
  /// from the output rather than written as defaults.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TGangPlayerBrief");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.id) {
      field.Name = "id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Id);
      oprot.WriteFieldEnd();
    }
    if (Name != null && __isset.name) {
      field.Name = "name";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
    }
    if (__isset.level) {
      field.Name = "level";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Level);
      oprot.WriteFieldEnd();
    }
    if (__isset.bounty) {
      field.Name = "bounty";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Bounty);
      oprot.WriteFieldEnd();
    }
    if (__isset.is_female) {
      field.Name = "is_female";
      field.Type = TType.Bool;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_female);
      oprot.WriteFieldEnd();
    }
    if (Dressing != null && __isset.dressing) {
      field.Name = "dressing";
      field.Type = TType.String;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      // An empty array passes the null check and is written as a zero-length value.
      oprot.WriteBinary(Dressing);
      oprot.WriteFieldEnd();
    }
    if (__isset.state) {
      field.Name = "state";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      // Enums are written as their underlying integer, mirroring the cast in Read.
      oprot.WriteI32((int)State);
      oprot.WriteFieldEnd();
    }
    if (Badge_info != null && __isset.badge_info) {
      field.Name = "badge_info";
      field.Type = TType.Struct;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      // Writing the nested struct is left to its own Write, called between this field's begin and
      // end markers.
      Badge_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.gang_role) {
      field.Name = "gang_role";
      field.Type = TType.I32;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Gang_role);
      oprot.WriteFieldEnd();
    }
    if (__isset.join_time) {
      field.Name = "join_time";
      field.Type = TType.Double;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Join_time);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
