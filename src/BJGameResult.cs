/*
 * Describes one game outcome: a player ID, a winner ID, a BJWhy reason and a 64-bit amount won,
 * exchanged over Thrift as fields 1 to 4. Every setter raises a matching __isset flag; Read
 * decodes through those setters and Write emits only flagged fields, in ID order.
 * BJGameResultMessage reads and writes this type as a nested struct by calling these two methods
 * directly.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJGameResult : TBase
{
  private long _playerId;
  private long _winnerId;
  private BJWhy _why;
  private long _amountWon;

  [Serializable]
  public struct Isset {
    public bool playerId;
    public bool winnerId;
    public bool why;
    public bool amountWon;
  }

  public BJGameResult() {
  }

  public long PlayerId {
    get {
      return _playerId;
    }
    set {
      __isset.playerId = true;
      this._playerId = value;
    }
  }

  public long WinnerId {
    get {
      return _winnerId;
    }
    set {
      __isset.winnerId = true;
      this._winnerId = value;
    }
  }

  public BJWhy Why {
    get {
      return _why;
    }
    set {
      __isset.why = true;
      this._why = value;
    }
  }

  public long AmountWon {
    get {
      return _amountWon;
    }
    set {
      __isset.amountWon = true;
      this._amountWon = value;
    }
  }

  public Isset __isset;

  /// <summary>
  /// Fields may arrive in any order because each is dispatched by ID. A known ID with the wrong
  /// wire type, or any unknown ID, is skipped whole by TProtocolUtil.Skip, so the stream stays
  /// aligned for the next field.
  /// </summary>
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
            PlayerId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            WinnerId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            // The enum cast performs no range check, so any 32-bit reason code is kept.
            Why = (BJWhy)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I64) {
            AmountWon = iprot.ReadI64();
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
    TStruct struc = new TStruct("BJGameResult");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Only flagged values are written, so a reader can tell a winner ID of 0 that was set from one
    // that was never sent.
    if (__isset.playerId) {
      field.Name = "playerId";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(PlayerId);
      oprot.WriteFieldEnd();
    }
    if (__isset.winnerId) {
      field.Name = "winnerId";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(WinnerId);
      oprot.WriteFieldEnd();
    }
    if (__isset.why) {
      field.Name = "why";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Why);
      oprot.WriteFieldEnd();
    }
    if (__isset.amountWon) {
      field.Name = "amountWon";
      field.Type = TType.I64;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(AmountWon);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
