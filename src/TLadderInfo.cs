/*
 * Carries a five-field ladder record (two 64-bit integers, a string, a 32-bit integer and a nested
 * TBadgeInfo) through a Thrift protocol. Setters flag each field in __isset. Read walks the
 * incoming fields until the stop marker and assigns them through the setters, and Write emits
 * flagged fields in ID order 1 to 5. The nested struct is read and written by handing the same
 * protocol to TBadgeInfo's own Read and Write, so those calls must leave the stream positioned
 * just after the nested struct.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TLadderInfo : TBase
{
  private long _id;
  private string _name;
  private int _rank;
  private long _value;
  private TBadgeInfo _badge_info;

  [Serializable]
  public struct Isset {
    public bool id;
    public bool name;
    public bool rank;
    public bool value;
    public bool badge_info;
  }

  public TLadderInfo() {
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

  public int Rank {
    get {
      return _rank;
    }
    set {
      __isset.rank = true;
      this._rank = value;
    }
  }

  public long Value {
    get {
      return _value;
    }
    set {
      __isset.value = true;
      this._value = value;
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

  /// <summary>
  /// This field is public and mutable, so callers may clear a flag directly to drop a field from
  /// Write without touching the stored value.
  /// </summary>
  public Isset __isset;

  public void Read (TProtocol iprot)
  {
    TField field;
    // Existing values and flags are not cleared first, so reading into a reused instance keeps any
    // field the input does not contain.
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
            Rank = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I64) {
            Value = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Struct) {
            // A fresh TBadgeInfo is created for each occurrence of field 5, so if the ID repeats,
            // the later copy replaces the earlier one.
            Badge_info = new TBadgeInfo();
            Badge_info.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown field IDs are skipped whole, so input carrying extra fields still parses.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TLadderInfo");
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
    if (__isset.rank) {
      field.Name = "rank";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Rank);
      oprot.WriteFieldEnd();
    }
    if (__isset.value) {
      field.Name = "value";
      field.Type = TType.I64;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Value);
      oprot.WriteFieldEnd();
    }
    // Both conditions are needed, because the flag alone would let a null Badge_info reach the
    // Write call and throw.
    if (Badge_info != null && __isset.badge_info) {
      field.Name = "badge_info";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      Badge_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
