/*
 * Reports a player id (field 1, I64) together with a BJAction state (field 2, sent as I32) in a
 * Thrift struct. Setters flag fields in __isset, and Read assigns through them. Write emits only
 * the flagged fields.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJTimeoutMessage : TBase
{
  private long _playerId;
  private BJAction _newState;

  [Serializable]
  public struct Isset {
    public bool playerId;
    public bool newState;
  }

  public BJTimeoutMessage() {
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

  public BJAction NewState {
    get {
      return _newState;
    }
    set {
      __isset.newState = true;
      this._newState = value;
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
            PlayerId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // The I32 is cast straight to BJAction. C# enum casts do not check that the value is a
            // defined member, so unknown numbers pass through as they are.
            NewState = (BJAction)iprot.ReadI32();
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
    TStruct struc = new TStruct("BJTimeoutMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.playerId) {
      field.Name = "playerId";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(PlayerId);
      oprot.WriteFieldEnd();
    }
    // Once flagged, the value is sent even if it equals the enum's zero value.
    if (__isset.newState) {
      field.Name = "newState";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // The enum goes out as its underlying int, mirroring the cast in Read so values round-trip
      // unchanged.
      oprot.WriteI32((int)NewState);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
