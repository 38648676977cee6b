/*
 * Reports new chip and wampum balances as Thrift fields 1 and 2, chips as a 64-bit and wampum as a
 * 32-bit integer. Read assigns each through its property so the Isset flags reflect what arrived,
 * and Write sends only flagged fields.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJBuyChipsSuccessResponseMessage : TBase
{
  private long _newChipsAmount;
  private int _newWampumAmount;

  [Serializable]
  public struct Isset {
    public bool newChipsAmount;
    public bool newWampumAmount;
  }

  public BJBuyChipsSuccessResponseMessage() {
  }

  public long NewChipsAmount {
    get {
      return _newChipsAmount;
    }
    set {
      __isset.newChipsAmount = true;
      this._newChipsAmount = value;
    }
  }

  public int NewWampumAmount {
    get {
      return _newWampumAmount;
    }
    set {
      __isset.newWampumAmount = true;
      this._newWampumAmount = value;
    }
  }

  /// <summary>
  /// Consult these flags before trusting a balance of 0, since an absent field also reads as 0.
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
            NewChipsAmount = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // Wampum must arrive as I32; an I64 value for field 2 would be skipped, leaving
          // NewWampumAmount at 0 and unset.
          if (field.Type == TType.I32) {
            NewWampumAmount = iprot.ReadI32();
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
    TStruct struc = new TStruct("BJBuyChipsSuccessResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.newChipsAmount) {
      field.Name = "newChipsAmount";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(NewChipsAmount);
      oprot.WriteFieldEnd();
    }
    // Widths on write match those Read checks, I64 for chips and I32 for wampum, so a round trip
    // keeps both values.
    if (__isset.newWampumAmount) {
      field.Name = "newWampumAmount";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(NewWampumAmount);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
