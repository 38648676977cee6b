/*
 * Carries a rematch request as a room ID (ID 1, I64), a player ID (ID 2, I64) and a wantRematch
 * flag (ID 3, Bool) over a Thrift protocol. Setters mark __isset, and Read assigns through them
 * when ID and wire type agree, skipping the rest. Write emits the marked fields in ascending ID
 * order, then the stop marker.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJRematchRequestMessage : TBase
{
  private long _roomId;
  private long _playerId;
  private bool _wantRematch;

  [Serializable]
  public struct Isset {
    public bool roomId;
    public bool playerId;
    public bool wantRematch;
  }

  public BJRematchRequestMessage() {
  }

  public long RoomId {
    get {
      return _roomId;
    }
    set {
      __isset.roomId = true;
      this._roomId = value;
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

  public bool WantRematch {
    get {
      return _wantRematch;
    }
    set {
      __isset.wantRematch = true;
      this._wantRematch = value;
    }
  }

  /// <summary>
  /// Without these flags, a WantRematch of false could not be told from one never set, nor a room
  /// or player ID of 0 from a missing one.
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
            RoomId = iprot.ReadI64();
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
        // The Bool check matters: a field 3 of any other type is skipped, leaving WantRematch
        // false and unflagged.
        case 3:
          if (field.Type == TType.Bool) {
            WantRematch = iprot.ReadBool();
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
    TStruct struc = new TStruct("BJRematchRequestMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.roomId) {
      field.Name = "roomId";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(RoomId);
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
    // A false WantRematch is still written when flagged, so the receiver gets an explicit false
    // rather than no field 3.
    if (__isset.wantRematch) {
      field.Name = "wantRematch";
      field.Type = TType.Bool;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(WantRematch);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
