/*
 * Thrift request naming an item by slug (field 1, a UTF8 string), with a 32-bit item version
 * (field 2) and an is_streamline flag (field 3). Setters raise presence flags. Write emits the
 * string only when it is flagged and non-null, and emits the numeric and bool fields whenever they
 * are flagged. Read takes each field only with its expected wire type and skips the rest. A
 * missing field leaves its property at its default (null, 0 or false) with its flag false, so the
 * flags are the only way to tell absent from default.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class MasterItemMessage : TBase
{
  private string _item_slug;
  private int _item_version;
  private bool _is_streamline;

  [Serializable]
  public struct Isset {
    public bool item_slug;
    public bool item_version;
    public bool is_streamline;
  }

  public MasterItemMessage() {
  }

  public string Item_slug {
    get {
      return _item_slug;
    }
    set {
      __isset.item_slug = true;
      this._item_slug = value;
    }
  }

  public int Item_version {
    get {
      return _item_version;
    }
    set {
      __isset.item_version = true;
      this._item_version = value;
    }
  }

  /// <summary>
  /// The setter raises the flag for false as well, so an explicit false is sent while an unassigned
  /// value is left out.
  /// </summary>
  public bool Is_streamline {
    get {
      return _is_streamline;
    }
    set {
      __isset.is_streamline = true;
      this._is_streamline = value;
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
          // The slug is read as a string only under the UTF8 wire type; any other type under id 1
          // is skipped.
          if (field.Type == TType.UTF8) {
            Item_slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Item_version = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Bool) {
            Is_streamline = iprot.ReadBool();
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
    TStruct struc = new TStruct("MasterItemMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A null slug is left out even when flagged; an empty, non-null slug is written.
    if (Item_slug != null && __isset.item_slug) {
      field.Name = "item_slug";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Item_slug);
      oprot.WriteFieldEnd();
    }
    if (__isset.item_version) {
      field.Name = "item_version";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Item_version);
      oprot.WriteFieldEnd();
    }
    // Written whenever flagged, whatever the bool's value.
    if (__isset.is_streamline) {
      field.Name = "is_streamline";
      field.Type = TType.Bool;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_streamline);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
