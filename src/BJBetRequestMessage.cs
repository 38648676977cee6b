/*
 * Carries a requesting player's ID and a bet amount held as a double, in Thrift fields 1 and 2.
 * Read assigns each through its property, which records presence in __isset, and Write emits only
 * those recorded fields.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJBetRequestMessage : TBase
{
  private long _requestPlayerId;
  private double _bet;

  [Serializable]
  public struct Isset {
    public bool requestPlayerId;
    public bool bet;
  }

  public BJBetRequestMessage() {
  }

  public long RequestPlayerId {
    get {
      return _requestPlayerId;
    }
    set {
      __isset.requestPlayerId = true;
      this._requestPlayerId = value;
    }
  }

  public double Bet {
    get {
      return _bet;
    }
    set {
      __isset.bet = true;
      this._bet = value;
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
          if (field.Type == TType.I64) {
            RequestPlayerId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // The bet is a double here, so a peer sending it as I64, as BJBetMessage does, would
          // have it skipped and Bet left at 0 with its flag false.
          if (field.Type == TType.Double) {
            Bet = iprot.ReadDouble();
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
    TStruct struc = new TStruct("BJBetRequestMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.requestPlayerId) {
      field.Name = "requestPlayerId";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(RequestPlayerId);
      oprot.WriteFieldEnd();
    }
    // An unassigned bet is omitted entirely rather than sent as 0.0, leaving the receiving side's
    // bet flag false.
    if (__isset.bet) {
      field.Name = "bet";
      field.Type = TType.Double;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Bet);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
