/*
 * Names the player to invite by a 64-bit id sent as field 1. The setter flags the id in __isset,
 * Write sends it only when flagged, and Read assigns it back through the setter.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class GangInviteMessage : TBase
{
  private long _target_player_id;

  [Serializable]
  public struct Isset {
    public bool target_player_id;
  }

  public GangInviteMessage() {
  }

  public long Target_player_id {
    get {
      return _target_player_id;
    }
    set {
      __isset.target_player_id = true;
      this._target_player_id = value;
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
          // If field 1 has another wire type it is skipped, leaving the id at its previous value
          // (0 on a new instance) and unflagged.
          if (field.Type == TType.I64) {
            Target_player_id = iprot.ReadI64();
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
    TStruct struc = new TStruct("GangInviteMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // When the id is unflagged, the message goes out as an empty struct with only the stop marker.
    if (__isset.target_player_id) {
      field.Name = "target_player_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Target_player_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
