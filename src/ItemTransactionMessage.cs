/*
 * Carries an item transaction of slug, quantity, a streamline flag and an item version, encoded as
 * Thrift field ids 1 to 4. Each setter flags its field in __isset. Read walks field headers until
 * the stop marker and assigns matching ids through the setters. Write emits the flagged fields in
 * id order and drops Slug when it is null.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class ItemTransactionMessage : TBase
{
  private string _slug;
  private int _qty;
  private bool _is_streamline;
  private int _item_version;

  [Serializable]
  public struct Isset {
    public bool slug;
    public bool qty;
    public bool is_streamline;
    public bool item_version;
  }

  public ItemTransactionMessage() {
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

  public int Qty {
    get {
      return _qty;
    }
    set {
      __isset.qty = true;
      this._qty = value;
    }
  }

  public bool Is_streamline {
    get {
      return _is_streamline;
    }
    set {
      __isset.is_streamline = true;
      this._is_streamline = value;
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
  /// Public so callers can test which fields were present after Read. Through the property alone,
  /// an unflagged Qty of 0 looks the same as a received Qty of 0.
  /// </summary>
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
        // The field id decides the target, not the order of arrival: a stream that sends id 4
        // before id 1 fills both fields the same way.
        case 1:
          if (field.Type == TType.UTF8) {
            Slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Qty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // Bool has its own type tag. An is_streamline value sent as I32 is skipped, and its flag
          // stays false.
          if (field.Type == TType.Bool) {
            Is_streamline = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Item_version = iprot.ReadI32();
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
    TStruct struc = new TStruct("ItemTransactionMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    // Example: after Slug = "a" and Qty = 0, Write emits id 1 and id 2 with qty 0. It skips ids 3
    // and 4 because their flags were never set.
    if (__isset.qty) {
      field.Name = "qty";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Qty);
      oprot.WriteFieldEnd();
    }
    if (__isset.is_streamline) {
      field.Name = "is_streamline";
      field.Type = TType.Bool;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_streamline);
      oprot.WriteFieldEnd();
    }
    if (__isset.item_version) {
      field.Name = "item_version";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Item_version);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
