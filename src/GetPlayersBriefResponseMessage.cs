/*
 * Thrift response struct holding a list of TPlayerBrief records. Each element is created empty and
 * reads its own nested struct from the shared protocol. Write emits a Struct-typed list header
 * with the count and then each element's own Write. The field is sent only when it is flagged in
 * __isset and non-null.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class GetPlayersBriefResponseMessage : TBase
{
  private List<TPlayerBrief> _players;

  [Serializable]
  public struct Isset {
    public bool players;
  }

  public GetPlayersBriefResponseMessage() {
  }

  public List<TPlayerBrief> Players {
    get {
      return _players;
    }
    set {
      __isset.players = true;
      this._players = value;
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
              // A new list replaces any earlier one, and the loop reads exactly the declared count
              // of nested structs.
              Players = new List<TPlayerBrief>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TPlayerBrief _elem3;
                _elem3 = new TPlayerBrief();
                _elem3.Read(iprot);
                Players.Add(_elem3);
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
    TStruct struc = new TStruct("GetPlayersBriefResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Players != null && __isset.players) {
      field.Name = "players";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Players.Count));
        foreach (TPlayerBrief _iter4 in Players)
        {
          // A null element in the list would fail here, since each element's own Write is called
          // on it.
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
