/*
 * Holds four 64-bit table settings as Thrift fields 1 to 4: ante, bet limit, buy-in and re-buy-in
 * threshold. It is decoded as a nested struct inside BJStartGameMessage, which constructs it and
 * calls Read on the same protocol, so Read must consume exactly through this struct's own stop
 * marker. Each setter flags its field in __isset, and Write emits the flagged fields in ID order.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJTableInfo : TBase
{
  private long _ante;
  private long _betLimit;
  private long _buyIn;
  private long _reBuyInThreshold;

  [Serializable]
  public struct Isset {
    public bool ante;
    public bool betLimit;
    public bool buyIn;
    public bool reBuyInThreshold;
  }

  public BJTableInfo() {
  }

  public long Ante {
    get {
      return _ante;
    }
    set {
      __isset.ante = true;
      this._ante = value;
    }
  }

  public long BetLimit {
    get {
      return _betLimit;
    }
    set {
      __isset.betLimit = true;
      this._betLimit = value;
    }
  }

  public long BuyIn {
    get {
      return _buyIn;
    }
    set {
      __isset.buyIn = true;
      this._buyIn = value;
    }
  }

  public long ReBuyInThreshold {
    get {
      return _reBuyInThreshold;
    }
    set {
      __isset.reBuyInThreshold = true;
      this._reBuyInThreshold = value;
    }
  }

  /// <summary>
  /// All four fields are value types, so Write relies on these flags alone. An unflagged field is
  /// omitted, and a reader keeps its default of 0.
  /// </summary>
  public Isset __isset;

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      field = iprot.ReadFieldBegin();
      // Stop ends only this struct. The enclosing reader then continues with its own ReadFieldEnd.
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          // Every field here expects I64. A mismatched type is passed to TProtocolUtil.Skip so the
          // stream stays aligned for the next field.
          if (field.Type == TType.I64) {
            Ante = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            BetLimit = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I64) {
            BuyIn = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I64) {
            ReBuyInThreshold = iprot.ReadI64();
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
    TStruct struc = new TStruct("BJTableInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.ante) {
      field.Name = "ante";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Ante);
      oprot.WriteFieldEnd();
    }
    if (__isset.betLimit) {
      field.Name = "betLimit";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(BetLimit);
      oprot.WriteFieldEnd();
    }
    if (__isset.buyIn) {
      field.Name = "buyIn";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(BuyIn);
      oprot.WriteFieldEnd();
    }
    if (__isset.reBuyInThreshold) {
      field.Name = "reBuyInThreshold";
      field.Type = TType.I64;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(ReBuyInThreshold);
      oprot.WriteFieldEnd();
    }
    // The stop marker is written even when no field is flagged, so an empty table still forms a
    // valid nested struct.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
