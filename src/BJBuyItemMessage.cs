/*
 * Describes a purchase of an item in a game: game ID, buyer and owner player IDs, the item slug
 * and a chip amount, as Thrift fields 1 to 5. Read walks the incoming fields until the stop
 * marker, assigning recognised ones through properties that also set their Isset flags, and skips
 * unknown IDs or wrong types. Write emits flagged fields in ID order; the slug must also be
 * non-null, unlike the value-type fields.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJBuyItemMessage : TBase
{
  private long _gameId;
  private long _buyer_id;
  private long _owner_id;
  private string _slug;
  /// <summary>
  /// Chips is a 32-bit int here, unlike the 64-bit chip counts in BJBuyChipsMessage.
  /// </summary>
  private int _chips;

  [Serializable]
  public struct Isset {
    public bool gameId;
    public bool buyer_id;
    public bool owner_id;
    public bool slug;
    public bool chips;
  }

  public BJBuyItemMessage() {
  }

  public long GameId {
    get {
      return _gameId;
    }
    set {
      __isset.gameId = true;
      this._gameId = value;
    }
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

  public int Chips {
    get {
      return _chips;
    }
    set {
      __isset.chips = true;
      this._chips = value;
    }
  }

  /// <summary>
  /// Each flag is raised by the matching setter; Slug's flag rises even when null is assigned,
  /// which is why Write also tests Slug for null.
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
        case 1:
          if (field.Type == TType.I64) {
            GameId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            Buyer_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I64) {
            Owner_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // A slug sent with a non-string type is skipped, leaving Slug null, and Write would then
        // omit it.
        case 4:
          if (field.Type == TType.UTF8) {
            Slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          // Chips is read only as I32; a 64-bit value on the wire would be skipped rather than
          // narrowed.
          if (field.Type == TType.I32) {
            Chips = iprot.ReadI32();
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
    TStruct struc = new TStruct("BJBuyItemMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.gameId) {
      field.Name = "gameId";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(GameId);
      oprot.WriteFieldEnd();
    }
    if (__isset.buyer_id) {
      field.Name = "buyer_id";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Buyer_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.owner_id) {
      field.Name = "owner_id";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Owner_id);
      oprot.WriteFieldEnd();
    }
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    if (__isset.chips) {
      field.Name = "chips";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Chips);
      oprot.WriteFieldEnd();
    }
    // The stop marker is written even when no field was set, so an empty message is still a
    // well-formed struct.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
