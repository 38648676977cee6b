/*
 * Represents a hand as an ordered list of BJCard structs sent as Thrift field 1. Read builds the
 * list by creating each BJCard and calling its Read, and Write calls each card's Write. The list
 * is sent only when Cards was assigned and is non-null.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class BJHand : TBase
{
  private List<BJCard> _cards;

  [Serializable]
  public struct Isset {
    public bool cards;
  }

  public BJHand() {
  }

  public List<BJCard> Cards {
    get {
      return _cards;
    }
    set {
      __isset.cards = true;
      this._cards = value;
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
              // The list is replaced before reading, and cards are added in wire order, so the
              // sender's card order is kept.
              Cards = new List<BJCard>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                BJCard _elem3;
                _elem3 = new BJCard();
                _elem3.Read(iprot);
                Cards.Add(_elem3);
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
    TStruct struc = new TStruct("BJHand");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Cards != null && __isset.cards) {
      field.Name = "cards";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The element type is recorded as Struct and the count as Cards.Count; an assigned empty
        // list is still written with count 0.
        oprot.WriteListBegin(new TList(TType.Struct, Cards.Count));
        foreach (BJCard _iter4 in Cards)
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
