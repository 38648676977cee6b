/*
 * Thrift response struct holding a list of TPlayerInfo records and an int Remain. Read builds each
 * element by creating a TPlayerInfo and letting it read its own nested struct from the same
 * protocol, so parsing relies on that Read consuming exactly one struct. Write mirrors this: it
 * writes a Struct-typed list header with the count, then calls each element's own Write. __isset
 * records which fields were assigned.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class GetNearbyPlayersResponseMessage : TBase
{
  private List<TPlayerInfo> _players;
  private int _remain;

  [Serializable]
  public struct Isset {
    public bool players;
    public bool remain;
  }

  public GetNearbyPlayersResponseMessage() {
  }

  public List<TPlayerInfo> Players {
    get {
      return _players;
    }
    set {
      __isset.players = true;
      this._players = value;
    }
  }

  public int Remain {
    get {
      return _remain;
    }
    set {
      __isset.remain = true;
      this._remain = value;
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
              // The list is replaced on each read of field 1. The declared count drives the loop,
              // so a count of 3 reads exactly three nested structs.
              Players = new List<TPlayerInfo>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TPlayerInfo _elem3;
                _elem3 = new TPlayerInfo();
                _elem3.Read(iprot);
                Players.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Remain = iprot.ReadI32();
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
    TStruct struc = new TStruct("GetNearbyPlayersResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A null list is omitted even when flagged, while an empty list is sent with count 0.
    if (Players != null && __isset.players) {
      field.Name = "players";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Players.Count));
        foreach (TPlayerInfo _iter4 in Players)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Remain has no null check. Once set, even a value of 0 is written.
    if (__isset.remain) {
      field.Name = "remain";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Remain);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
