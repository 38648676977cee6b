/*
 * Represents a card as two integers, number and suit, in Thrift fields 1 and 2. Read fills them
 * through their properties, marking presence in __isset, and Write sends only the marked ones.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJCard : TBase
{
  private int _number;
  private int _suit;

  [Serializable]
  public struct Isset {
    public bool number;
    public bool suit;
  }

  public BJCard() {
  }

  public int Number {
    get {
      return _number;
    }
    set {
      __isset.number = true;
      this._number = value;
    }
  }

  public int Suit {
    get {
      return _suit;
    }
    set {
      __isset.suit = true;
      this._suit = value;
    }
  }

  /// <summary>
  /// An absent field reads as 0, so these flags are the only way to tell it from an explicit 0.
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
          // Both fields must arrive as I32; any other wire type is skipped and the field stays
          // unset.
          if (field.Type == TType.I32) {
            Number = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Suit = iprot.ReadI32();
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

  /// <summary>
  /// No range check is made on either value; whatever was assigned is written unchanged.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("BJCard");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.number) {
      field.Name = "number";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Number);
      oprot.WriteFieldEnd();
    }
    if (__isset.suit) {
      field.Name = "suit";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Suit);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
