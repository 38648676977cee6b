/*
 * Returns a list of BJPlayerItem structs as Thrift field 1, with the element type declared as
 * Struct in the list header. Read creates each element with new BJPlayerItem and lets that
 * element's Read consume one nested struct; Write calls each element's Write in list order.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class BJGetPlayersItemResponseMessage : TBase
{
  private List<BJPlayerItem> _players_item_list;

  [Serializable]
  public struct Isset {
    public bool players_item_list;
  }

  public BJGetPlayersItemResponseMessage() {
  }

  public List<BJPlayerItem> Players_item_list {
    get {
      return _players_item_list;
    }
    set {
      __isset.players_item_list = true;
      this._players_item_list = value;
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
              // The list is rebuilt from scratch on every read, and elements are appended in wire
              // order, so indexes match the sender's list.
              Players_item_list = new List<BJPlayerItem>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                BJPlayerItem _elem3;
                _elem3 = new BJPlayerItem();
                _elem3.Read(iprot);
                Players_item_list.Add(_elem3);
              }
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
    TStruct struc = new TStruct("BJGetPlayersItemResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Both the flag and a non-null list are required. The header count comes from
    // Players_item_list.Count before any element is written, so the list must not change during
    // Write.
    if (Players_item_list != null && __isset.players_item_list) {
      field.Name = "players_item_list";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Players_item_list.Count));
        foreach (BJPlayerItem _iter4 in Players_item_list)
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
