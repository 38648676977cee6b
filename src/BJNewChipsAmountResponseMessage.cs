/*
 * Reports a player's chip, bank chip and wampum totals through a Thrift protocol. Each of the four
 * values has a field ID from 1 to 4 and a wire type: three are 64-bit and wampum is 32-bit.
 * Setting a property marks it in __isset, and Write emits only marked fields in ID order. Read
 * accepts a field only when its ID and wire type both match, so a value sent with the wrong width
 * is skipped and its flag stays false.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJNewChipsAmountResponseMessage : TBase
{
  private long _playerId;
  private long _newAmountOfChips;
  private long _newAmountOfBankChips;
  private int _newAmountOfWampum;

  [Serializable]
  public struct Isset {
    public bool playerId;
    public bool newAmountOfChips;
    public bool newAmountOfBankChips;
    public bool newAmountOfWampum;
  }

  public BJNewChipsAmountResponseMessage() {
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

  public long NewAmountOfChips {
    get {
      return _newAmountOfChips;
    }
    set {
      __isset.newAmountOfChips = true;
      this._newAmountOfChips = value;
    }
  }

  public long NewAmountOfBankChips {
    get {
      return _newAmountOfBankChips;
    }
    set {
      __isset.newAmountOfBankChips = true;
      this._newAmountOfBankChips = value;
    }
  }

  public int NewAmountOfWampum {
    get {
      return _newAmountOfWampum;
    }
    set {
      __isset.newAmountOfWampum = true;
      this._newAmountOfWampum = value;
    }
  }

  /// <summary>
  /// Because these value fields can't be null, the flags are the only way to tell an unset amount
  /// of 0 from one explicitly set to 0.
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
            // Reading through the property rather than the backing field marks playerId as
            // present, so a received message re-serializes with the same fields.
            PlayerId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            NewAmountOfChips = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I64) {
            NewAmountOfBankChips = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          // Wampum is checked against I32, not I64; a peer sending it as 64-bit will have it
          // skipped.
          if (field.Type == TType.I32) {
            NewAmountOfWampum = iprot.ReadI32();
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
    TStruct struc = new TStruct("BJNewChipsAmountResponseMessage");
    oprot.WriteStructBegin(struc);
    // One TField instance is reused for every field; its name, type and ID are overwritten before
    // each WriteFieldBegin.
    TField field = new TField();
    if (__isset.playerId) {
      field.Name = "playerId";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(PlayerId);
      oprot.WriteFieldEnd();
    }
    if (__isset.newAmountOfChips) {
      field.Name = "newAmountOfChips";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(NewAmountOfChips);
      oprot.WriteFieldEnd();
    }
    if (__isset.newAmountOfBankChips) {
      field.Name = "newAmountOfBankChips";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(NewAmountOfBankChips);
      oprot.WriteFieldEnd();
    }
    if (__isset.newAmountOfWampum) {
      field.Name = "newAmountOfWampum";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(NewAmountOfWampum);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
