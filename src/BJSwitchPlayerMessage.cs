/*
 * Wraps a single new player id in a Thrift struct as field 1. The NewPlayerId setter flags the
 * field, and Read sets it only when field 1 arrives typed I64. Write outputs it only when flagged,
 * so a message that was never set serializes to just the stop marker.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJSwitchPlayerMessage : TBase
{
  private long _newPlayerId;

  [Serializable]
  public struct Isset {
    public bool newPlayerId;
  }

  public BJSwitchPlayerMessage() {
  }

  public long NewPlayerId {
    get {
      return _newPlayerId;
    }
    set {
      __isset.newPlayerId = true;
      this._newPlayerId = value;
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
            NewPlayerId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Any other field ID, including ones a sender adds later, is skipped rather than rejected,
        // keeping the stream aligned.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("BJSwitchPlayerMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.newPlayerId) {
      field.Name = "newPlayerId";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(NewPlayerId);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
