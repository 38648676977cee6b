/*
 * Thrift record pairing a slug (field 1) with a description (field 2), both UTF8 strings. Each
 * setter raises its own flag, and Write emits a string only when it is flagged and non-null. Read
 * accepts each field only under the UTF8 wire type and skips anything else, so a record may arrive
 * with either string missing.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class MissionDescription : TBase
{
  private string _slug;
  private string _description;

  [Serializable]
  public struct Isset {
    public bool slug;
    public bool description;
  }

  public MissionDescription() {
  }

  /// <summary>
  /// Assigning null still raises the flag, but Write leaves the field out because of its null
  /// check.
  /// </summary>
  public string Slug {
    get {
      return _slug;
    }
    set {
      __isset.slug = true;
      this._slug = value;
    }
  }

  public string Description {
    get {
      return _description;
    }
    set {
      __isset.description = true;
      this._description = value;
    }
  }

  public Isset __isset;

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
          // A value under id 1 with any other wire type is skipped, leaving Slug null and its flag
          // false.
          if (field.Type == TType.UTF8) {
            Slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Description = iprot.ReadString();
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
    TStruct struc = new TStruct("MissionDescription");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An empty, non-null string is written; only null or a lowered flag drops the field.
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    // Checked the same way as the slug, so the two strings are present or absent independently.
    if (Description != null && __isset.description) {
      field.Name = "description";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Description);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
