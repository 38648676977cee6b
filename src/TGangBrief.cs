/*
 * Holds a short gang summary of ID, name, tag, motto and type, using the same IDs 1 to 5 as TGang,
 * without category, creation time or members, and maps it to and from a Thrift struct. Each setter
 * flags its field in __isset; Read fills fields through the setters, and Write emits flagged ones,
 * skipping strings that are null. Because the first five field IDs and types match TGang, a TGang
 * stream read as TGangBrief fills these five and skips IDs 6 to 9 through the default case.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TGangBrief : TBase
{
  private long _id;
  private string _name;
  private string _tag;
  private string _motto;
  private GANG_TYPE _gang_type;

  /// <summary>
  /// Flags start false in a new instance, so a brief with nothing assigned writes only the stop
  /// marker.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool id;
    public bool name;
    public bool tag;
    public bool motto;
    public bool gang_type;
  }

  public TGangBrief() {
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

  public Isset __isset;

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      // Each iteration reads one field header; a header of type Stop ends the loop before any ID
      // is examined.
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
            // The enum arrives as a 32-bit integer and is cast as read.
            Gang_type = (GANG_TYPE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Reached after both matched and skipped fields, so every field header is paired with its
      // end call.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TGangBrief");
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
    // The enum is cast back to int, so a brief that is read and then written sends the same
    // integer it received.
    if (__isset.gang_type) {
      field.Name = "gang_type";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Gang_type);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
