/*
 * Carries one 64-bit Opponent_id as Thrift field 1. Its setter flags presence, and Read assigns it
 * only from a correctly typed field, skipping all others. Write emits it only when flagged.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class ChallengeMessage : TBase
{
  private long _opponent_id;

  [Serializable]
  public struct Isset {
    public bool opponent_id;
  }

  public ChallengeMessage() {
  }

  public long Opponent_id {
    get {
      return _opponent_id;
    }
    set {
      __isset.opponent_id = true;
      this._opponent_id = value;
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
      // Fields are consumed until Stop. If field 1 appears twice, the last value wins.
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I64) {
            Opponent_id = iprot.ReadI64();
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
    TStruct struc = new TStruct("ChallengeMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An opponent id that was never set is left out rather than sent as 0.
    if (__isset.opponent_id) {
      field.Name = "opponent_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Opponent_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
