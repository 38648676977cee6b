/*
 * Thrift response carrying a result code, the item slug, a TPlayerItem, the player's money and
 * wampum totals, and a nested GetItemConfigResponseMessage. The result code travels as a plain I32
 * and is cast to and from MASTER_ITEM_RESULT_CODE at the edges. The two nested structs are decoded
 * and encoded by their own Read and Write. Every field is optional: Write checks each presence
 * flag, and for reference fields also requires a non-null value. Unknown ids and mismatched wire
 * types are skipped, so a reply holding only a result code decodes cleanly with every other flag
 * false.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class MasterItemResponseMessage : TBase
{
  /// <summary>
  /// Kept as the enum type in memory but carried on the wire as its underlying int.
  /// </summary>
  private MASTER_ITEM_RESULT_CODE _result_code;
  private string _item_slug;
  private TPlayerItem _item;
  private int _player_money;
  private int _player_wampum;
  private GetItemConfigResponseMessage _item_config_data;

  [Serializable]
  public struct Isset {
    public bool result_code;
    public bool item_slug;
    public bool item;
    public bool player_money;
    public bool player_wampum;
    public bool item_config_data;
  }

  public MasterItemResponseMessage() {
  }

  public MASTER_ITEM_RESULT_CODE Result_code {
    get {
      return _result_code;
    }
    set {
      __isset.result_code = true;
      this._result_code = value;
    }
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

  public TPlayerItem Item {
    get {
      return _item;
    }
    set {
      __isset.item = true;
      this._item = value;
    }
  }

  public int Player_money {
    get {
      return _player_money;
    }
    set {
      __isset.player_money = true;
      this._player_money = value;
    }
  }

  public int Player_wampum {
    get {
      return _player_wampum;
    }
    set {
      __isset.player_wampum = true;
      this._player_wampum = value;
    }
  }

  public GetItemConfigResponseMessage Item_config_data {
    get {
      return _item_config_data;
    }
    set {
      __isset.item_config_data = true;
      this._item_config_data = value;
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
          if (field.Type == TType.I32) {
            // The cast accepts any 32-bit number, including values with no named member in
            // MASTER_ITEM_RESULT_CODE.
            Result_code = (MASTER_ITEM_RESULT_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Item_slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            // A new TPlayerItem is created on every occurrence of field 3 and reads its nested
            // struct in place.
            Item = new TPlayerItem();
            Item.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Player_money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Player_wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Struct) {
            // The nested config response fills itself from the stream through its own Read, so its
            // internal layout is defined by that type.
            Item_config_data = new GetItemConfigResponseMessage();
            Item_config_data.Read(iprot);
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
    TStruct struc = new TStruct("MasterItemResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An enum is a value type, so the flag alone decides whether the code is written.
    if (__isset.result_code) {
      field.Name = "result_code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Cast back to int, so the number that arrived is written out unchanged.
      oprot.WriteI32((int)Result_code);
      oprot.WriteFieldEnd();
    }
    // A null slug is left out even when flagged.
    if (Item_slug != null && __isset.item_slug) {
      field.Name = "item_slug";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Item_slug);
      oprot.WriteFieldEnd();
    }
    // Requires a non-null item, since writing it calls the item's own Write.
    if (Item != null && __isset.item) {
      field.Name = "item";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      Item.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.player_money) {
      field.Name = "player_money";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Player_money);
      oprot.WriteFieldEnd();
    }
    if (__isset.player_wampum) {
      field.Name = "player_wampum";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Player_wampum);
      oprot.WriteFieldEnd();
    }
    // The nested config is written last, under id 6, with its own framing inside this field.
    if (Item_config_data != null && __isset.item_config_data) {
      field.Name = "item_config_data";
      field.Type = TType.Struct;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      Item_config_data.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
