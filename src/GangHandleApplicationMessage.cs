/*
 * Carries a decision on a gang application: the target player's id and whether the application is
 * approved. Each setter raises its __isset flag, and Read assigns fields 1 and 2 through those
 * setters when their wire types match. Write emits only flagged fields and ends with the stop
 * marker that the reading side loops until.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class GangHandleApplicationMessage : TBase
{
  private long _target_player_id;
  private bool _is_approve;

  [Serializable]
  public struct Isset {
    public bool target_player_id;
    public bool is_approve;
  }

  public GangHandleApplicationMessage() {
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

  public bool Is_approve {
    get {
      return _is_approve;
    }
    set {
      __isset.is_approve = true;
      this._is_approve = value;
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
            Target_player_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Bool) {
            // A field 2 with another wire type is skipped, which leaves Is_approve false and
            // unflagged on a fresh instance.
            Is_approve = iprot.ReadBool();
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
    TStruct struc = new TStruct("GangHandleApplicationMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.target_player_id) {
      field.Name = "target_player_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Target_player_id);
      oprot.WriteFieldEnd();
    }
    // Because the flag, not the value, decides, an explicit false is sent while an unassigned
    // Is_approve is omitted. The receiver can tell the two cases apart through its own flag.
    if (__isset.is_approve) {
      field.Name = "is_approve";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_approve);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
