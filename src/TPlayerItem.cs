/*
 * Holds one item entry (a slug string, a level, an owned quantity and mastery points) and
 * serializes it over a Thrift protocol, usually as a nested struct inside other records. Setters
 * flag fields in __isset, and Read assigns through them as fields arrive. Write sends flagged
 * fields in ID order, and Slug must also be non-null.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TPlayerItem : TBase
{
  /// <summary>
  /// Slug is the only reference field. The three counters are ints that stay 0 until assigned.
  /// </summary>
  private string _slug;
  private int _level;
  private int _owned_qty;
  private int _mastery_point;

  [Serializable]
  public struct Isset {
    public bool slug;
    public bool level;
    public bool owned_qty;
    public bool mastery_point;
  }

  public TPlayerItem() {
  }

  public string Slug {
    get {
      return _slug;
    }
    set {
      __isset.slug = true;
      this._slug = value;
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

  public int Owned_qty {
    get {
      return _owned_qty;
    }
    set {
      __isset.owned_qty = true;
      this._owned_qty = value;
    }
  }

  public int Mastery_point {
    get {
      return _mastery_point;
    }
    set {
      __isset.mastery_point = true;
      this._mastery_point = value;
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
        // Slug is ID 1 and must arrive as UTF8. The counters are IDs 2 to 4 and must arrive as
        // I32; otherwise they are skipped and stay unflagged.
        case 1:
          if (field.Type == TType.UTF8) {
            Slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Owned_qty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Mastery_point = iprot.ReadI32();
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
    TStruct struc = new TStruct("TPlayerItem");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A null Slug is dropped even when flagged, leaving a struct whose only content is the
    // counters.
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    if (__isset.level) {
      field.Name = "level";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Level);
      oprot.WriteFieldEnd();
    }
    // Owned_qty is written as stored; nothing here rejects negative or zero quantities.
    if (__isset.owned_qty) {
      field.Name = "owned_qty";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Owned_qty);
      oprot.WriteFieldEnd();
    }
    if (__isset.mastery_point) {
      field.Name = "mastery_point";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Mastery_point);
      oprot.WriteFieldEnd();
    }
    // The stop marker is needed even when no field was written, because the enclosing record's
    // call to Read loops until it sees one.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
