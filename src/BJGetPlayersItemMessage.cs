/*
 * Sends a list of 64-bit player IDs as Thrift field 1. Read builds a new List<long> sized by the
 * list header's count, and Write sends the list only when Player_list was assigned and is
 * non-null, writing the element count first and then each ID in list order.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class BJGetPlayersItemMessage : TBase
{
  private List<long> _player_list;

  [Serializable]
  public struct Isset {
    public bool player_list;
  }

  public BJGetPlayersItemMessage() {
  }

  public List<long> Player_list {
    get {
      return _player_list;
    }
    set {
      __isset.player_list = true;
      this._player_list = value;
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
              // A new list replaces any previous one, so reading into a reused instance does not
              // append to old IDs. A header count of zero yields an empty, non-null list with the
              // flag raised.
              Player_list = new List<long>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                long _elem3;
                _elem3 = iprot.ReadI64();
                Player_list.Add(_elem3);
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
    TStruct struc = new TStruct("BJGetPlayersItemMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An assigned empty list is still written with count 0, unlike a null or unassigned one.
    if (Player_list != null && __isset.player_list) {
      field.Name = "player_list";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I64, Player_list.Count));
        foreach (long _iter4 in Player_list)
        {
          oprot.WriteI64(_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
