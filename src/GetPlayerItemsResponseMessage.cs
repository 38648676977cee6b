/*
 * Thrift response struct carrying a list of TPlayerItem records and an int Item_version. Each list
 * element is created empty and fills itself by reading its nested struct from the shared protocol.
 * Write sends the list as a Struct-typed header followed by each item's own Write. Setters raise
 * __isset flags, and Write uses those flags to decide which fields appear.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class GetPlayerItemsResponseMessage : TBase
{
  private List<TPlayerItem> _player_items;
  private int _item_version;

  [Serializable]
  public struct Isset {
    public bool player_items;
    public bool item_version;
  }

  public GetPlayerItemsResponseMessage() {
  }

  public List<TPlayerItem> Player_items {
    get {
      return _player_items;
    }
    set {
      __isset.player_items = true;
      this._player_items = value;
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
          if (field.Type == TType.List) {
            {
              // A new list replaces any earlier one, so reading into a reused instance never mixes
              // old and new items.
              Player_items = new List<TPlayerItem>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TPlayerItem _elem3;
                _elem3 = new TPlayerItem();
                _elem3.Read(iprot);
                Player_items.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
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
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GetPlayerItemsResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Both the flag and a non-null list are needed. Assigning null raises the flag but sends
    // nothing.
    if (Player_items != null && __isset.player_items) {
      field.Name = "player_items";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Player_items.Count));
        foreach (TPlayerItem _iter4 in Player_items)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Item_version is an int and needs only its flag. A value set to 0 is still sent.
    if (__isset.item_version) {
      field.Name = "item_version";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Item_version);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
