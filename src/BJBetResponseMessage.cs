/*
 * Describes a reply to a bet request: the game, the requesting and responding player IDs, the bet
 * amount as a double and whether the responder called. Read repeatedly takes a field header,
 * dispatches on its ID, checks the wire type and either assigns through the property or skips the
 * value, stopping at the stop marker. Write emits present fields in ID order 1 to 5, each guarded
 * by its Isset flag, then the stop marker. Since every field is a value type, no null checks are
 * needed on write.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJBetResponseMessage : TBase
{
  private long _gameId;
  private long _requestPlayerId;
  private long _responsePlayerId;
  private double _bet;
  private bool _didCall;

  [Serializable]
  public struct Isset {
    public bool gameId;
    public bool requestPlayerId;
    public bool responsePlayerId;
    public bool bet;
    public bool didCall;
  }

  public BJBetResponseMessage() {
  }

  public long GameId {
    get {
      return _gameId;
    }
    set {
      __isset.gameId = true;
      this._gameId = value;
    }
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

  public long ResponsePlayerId {
    get {
      return _responsePlayerId;
    }
    set {
      __isset.responsePlayerId = true;
      this._responsePlayerId = value;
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

  public bool DidCall {
    get {
      return _didCall;
    }
    set {
      __isset.didCall = true;
      this._didCall = value;
    }
  }

  /// <summary>
  /// One flag per field, all false on a new instance; only the property setters turn them on, and
  /// nothing here turns them off.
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
      // Fields may arrive in any order or repeat; a repeated ID simply overwrites the earlier
      // value.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I64) {
            GameId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            RequestPlayerId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I64) {
            ResponsePlayerId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Double) {
            Bet = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // If didCall is absent, DidCall reads as false, which looks the same as an explicit false;
        // check __isset.didCall to tell them apart.
        case 5:
          if (field.Type == TType.Bool) {
            DidCall = iprot.ReadBool();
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
    TStruct struc = new TStruct("BJBetResponseMessage");
    oprot.WriteStructBegin(struc);
    // A single TField is reused for every field, its name, type and ID overwritten before each
    // WriteFieldBegin.
    TField field = new TField();
    if (__isset.gameId) {
      field.Name = "gameId";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(GameId);
      oprot.WriteFieldEnd();
    }
    if (__isset.requestPlayerId) {
      field.Name = "requestPlayerId";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(RequestPlayerId);
      oprot.WriteFieldEnd();
    }
    if (__isset.responsePlayerId) {
      field.Name = "responsePlayerId";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(ResponsePlayerId);
      oprot.WriteFieldEnd();
    }
    // Bet is written as Double to match the type Read expects for field 4.
    if (__isset.bet) {
      field.Name = "bet";
      field.Type = TType.Double;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Bet);
      oprot.WriteFieldEnd();
    }
    if (__isset.didCall) {
      field.Name = "didCall";
      field.Type = TType.Bool;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(DidCall);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
