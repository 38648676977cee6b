/*
 * Answers a purchase with the buyer and owner IDs, the item slug and the buyer's remaining chips,
 * as Thrift fields 1 to 4. Read assigns recognised fields through their properties, which mark
 * them in __isset, and skips the rest; Write emits the marked fields in ID order. Field IDs differ
 * from BJBuyItemMessage, which has gameId at 1, so the two structs are not interchangeable on the
 * wire.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJBuyItemResponseMessage : TBase
{
  private long _buyer_id;
  private long _owner_id;
  private string _slug;
  /// <summary>
  /// A 64-bit chip count, wider than the 32-bit Chips of BJBuyItemMessage.
  /// </summary>
  private long _buyer_left_chips;

  [Serializable]
  public struct Isset {
    public bool buyer_id;
    public bool owner_id;
    public bool slug;
    public bool buyer_left_chips;
  }

  public BJBuyItemResponseMessage() {
  }

  public long Buyer_id {
    get {
      return _buyer_id;
    }
    set {
      __isset.buyer_id = true;
      this._buyer_id = value;
    }
  }

  public long Owner_id {
    get {
      return _owner_id;
    }
    set {
      __isset.owner_id = true;
      this._owner_id = value;
    }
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

  public long Buyer_left_chips {
    get {
      return _buyer_left_chips;
    }
    set {
      __isset.buyer_left_chips = true;
      this._buyer_left_chips = value;
    }
  }

  /// <summary>
  /// All flags start false on a new instance.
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
      // Dispatch is by field ID, so fields may arrive in any order; the wire type must also match
      // or the value is skipped.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I64) {
            Buyer_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            Owner_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I64) {
            Buyer_left_chips = iprot.ReadI64();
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
    TStruct struc = new TStruct("BJBuyItemResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.buyer_id) {
      field.Name = "buyer_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Buyer_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.owner_id) {
      field.Name = "owner_id";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Owner_id);
      oprot.WriteFieldEnd();
    }
    // A slug whose flag is set but whose value is null, as after Slug = null, is left out rather
    // than written.
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    // Buyer_left_chips is written as I64, matching what Read checks for field 4.
    if (__isset.buyer_left_chips) {
      field.Name = "buyer_left_chips";
      field.Type = TType.I64;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Buyer_left_chips);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
