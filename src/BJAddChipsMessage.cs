/*
 * Carries a game ID, a player ID and a flag confirming use of wampum as a Thrift struct with field
 * IDs 1 to 3. Read loops over incoming fields until the stop marker, assigning each recognised one
 * through its property so the Isset flag records its arrival; Write then emits only flagged fields
 * in ID order, followed by the stop marker.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJAddChipsMessage : TBase
{
  private long _gameId;
  private long _playerId;
  private bool _confirmUseWampum;

  [Serializable]
  public struct Isset {
    public bool gameId;
    public bool playerId;
    public bool confirmUseWampum;
  }

  public BJAddChipsMessage() {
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

  public long PlayerId {
    get {
      return _playerId;
    }
    set {
      __isset.playerId = true;
      this._playerId = value;
    }
  }

  public bool ConfirmUseWampum {
    get {
      return _confirmUseWampum;
    }
    set {
      __isset.confirmUseWampum = true;
      this._confirmUseWampum = value;
    }
  }

  /// <summary>
  /// Per-field presence flags kept in step with the values by the setters, so a long of 0 that was
  /// assigned still gets written while an untouched one does not.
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
            GameId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            PlayerId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // A field 3 sent with a non-boolean type is skipped, and ConfirmUseWampum stays false and
        // unset.
        case 3:
          if (field.Type == TType.Bool) {
            ConfirmUseWampum = iprot.ReadBool();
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
    TStruct struc = new TStruct("BJAddChipsMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.gameId) {
      field.Name = "gameId";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(GameId);
      oprot.WriteFieldEnd();
    }
    if (__isset.playerId) {
      field.Name = "playerId";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(PlayerId);
      oprot.WriteFieldEnd();
    }
    if (__isset.confirmUseWampum) {
      field.Name = "confirmUseWampum";
      field.Type = TType.Bool;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(ConfirmUseWampum);
      oprot.WriteFieldEnd();
    }
    // The stop marker ends the struct; a reader relies on it to leave its field loop.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
