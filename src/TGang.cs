/*
 * Describes a gang: a 64-bit ID, name, tag, motto, type and category enums, a creation time, a
 * one-byte member count and a list of member briefs, and converts it to and from a Thrift struct
 * with field IDs 1 to 9. Each setter raises its __isset flag; Read decodes known fields through
 * those setters, building each list element with TGangPlayerBrief.Read. Write emits only flagged
 * fields, also requiring non-null for strings and the list. Member_count and Members are stored
 * and sent independently of each other.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class TGang : TBase
{
  private long _id;
  private string _name;
  private string _tag;
  private string _motto;
  private GANG_TYPE _gang_type;
  private GANG_CATEGORY _gang_category;
  private double _create_time;
  /// <summary>
  /// A C# byte, so the count holds 0 to 255 and is not derived from Members.Count.
  /// </summary>
  private byte _member_count;
  private List<TGangPlayerBrief> _members;

  [Serializable]
  public struct Isset {
    public bool id;
    public bool name;
    public bool tag;
    public bool motto;
    public bool gang_type;
    public bool gang_category;
    public bool create_time;
    public bool member_count;
    public bool members;
  }

  public TGang() {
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

  public string Tag {
    get {
      return _tag;
    }
    set {
      __isset.tag = true;
      this._tag = value;
    }
  }

  public string Motto {
    get {
      return _motto;
    }
    set {
      __isset.motto = true;
      this._motto = value;
    }
  }

  public GANG_TYPE Gang_type {
    get {
      return _gang_type;
    }
    set {
      __isset.gang_type = true;
      this._gang_type = value;
    }
  }

  public GANG_CATEGORY Gang_category {
    get {
      return _gang_category;
    }
    set {
      __isset.gang_category = true;
      this._gang_category = value;
    }
  }

  public double Create_time {
    get {
      return _create_time;
    }
    set {
      __isset.create_time = true;
      this._create_time = value;
    }
  }

  public byte Member_count {
    get {
      return _member_count;
    }
    set {
      __isset.member_count = true;
      this._member_count = value;
    }
  }

  /// <summary>
  /// Replacing the list sets the flag, but Add or Remove calls made on the returned list do not
  /// touch __isset.
  /// </summary>
  public List<TGangPlayerBrief> Members {
    get {
      return _members;
    }
    set {
      __isset.members = true;
      this._members = value;
    }
  }

  public Isset __isset;

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      // Fields are matched by ID, so a sender may put the members list before the name without
      // changing the result.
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
          if (field.Type == TType.UTF8) {
            Tag = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.UTF8) {
            Motto = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            // The integer is cast to GANG_TYPE as read, so a number with no named member is kept
            // and written back unchanged.
            Gang_type = (GANG_TYPE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Gang_category = (GANG_CATEGORY)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Double) {
            Create_time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          // Only a Byte-typed field 8 fills Member_count; the same ID sent with a wider integer
          // type is skipped.
          if (field.Type == TType.Byte) {
            Member_count = iprot.ReadByte();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.List) {
            {
              // A new list replaces any earlier Members before decoding, so a repeated field 9
              // keeps only its last list rather than appending.
              Members = new List<TGangPlayerBrief>();
              TList _list1 = iprot.ReadListBegin();
              // The element count comes from the list header; for a header of 3, three
              // TGangPlayerBrief objects are created and each reads its own fields in turn.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TGangPlayerBrief _elem3;
                _elem3 = new TGangPlayerBrief();
                _elem3.Read(iprot);
                Members.Add(_elem3);
              }
              // ReadListEnd closes the list framing before ReadFieldEnd closes the field.
              iprot.ReadListEnd();
            }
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

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TGang");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Id has no null check because it is a value type, so an assigned 0 is still written.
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
    if (Tag != null && __isset.tag) {
      field.Name = "tag";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Tag);
      oprot.WriteFieldEnd();
    }
    if (Motto != null && __isset.motto) {
      field.Name = "motto";
      field.Type = TType.UTF8;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Motto);
      oprot.WriteFieldEnd();
    }
    if (__isset.gang_type) {
      field.Name = "gang_type";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Gang_type);
      oprot.WriteFieldEnd();
    }
    if (__isset.gang_category) {
      field.Name = "gang_category";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Gang_category);
      oprot.WriteFieldEnd();
    }
    if (__isset.create_time) {
      field.Name = "create_time";
      field.Type = TType.Double;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Create_time);
      oprot.WriteFieldEnd();
    }
    // Written as a single Byte field, matching what Read accepts for ID 8.
    if (__isset.member_count) {
      field.Name = "member_count";
      field.Type = TType.Byte;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteByte(Member_count);
      oprot.WriteFieldEnd();
    }
    // An empty but non-null list is still written, as a list header with count 0 and no elements.
    if (Members != null && __isset.members) {
      field.Name = "members";
      field.Type = TType.List;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      {
        // The header declares Struct elements and Members.Count up front, so the list must not
        // change while it is being written, and every element must be non-null since its Write is
        // called directly.
        oprot.WriteListBegin(new TList(TType.Struct, Members.Count));
        foreach (TGangPlayerBrief _iter4 in Members)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
