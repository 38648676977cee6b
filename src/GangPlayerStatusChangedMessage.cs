/*
 * Reports that a player's gang status changed: the player's 64-bit id, a
 * GANG_PLAYER_STATUS_CHANGE_CODE and, optionally, the player's TPlayerGangBrief. Setters record
 * each field in __isset. Write emits the flagged fields as IDs 1 to 3 in that order. Read accepts
 * them in any order, matching on ID and wire type.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class GangPlayerStatusChangedMessage : TBase
{
  private long _player_id;
  private GANG_PLAYER_STATUS_CHANGE_CODE _status_change;
  private TPlayerGangBrief _player_gang_info;

  [Serializable]
  public struct Isset {
    public bool player_id;
    public bool status_change;
    public bool player_gang_info;
  }

  public GangPlayerStatusChangedMessage() {
  }

  public long Player_id {
    get {
      return _player_id;
    }
    set {
      __isset.player_id = true;
      this._player_id = value;
    }
  }

  public GANG_PLAYER_STATUS_CHANGE_CODE Status_change {
    get {
      return _status_change;
    }
    set {
      __isset.status_change = true;
      this._status_change = value;
    }
  }

  public TPlayerGangBrief Player_gang_info {
    get {
      return _player_gang_info;
    }
    set {
      __isset.player_gang_info = true;
      this._player_gang_info = value;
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
      // Fields are matched by ID, not by position. A repeated ID simply overwrites the earlier
      // value.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I64) {
            Player_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // The cast turns any int into a status code, whether or not it names a member.
            Status_change = (GANG_PLAYER_STATUS_CHANGE_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            // The brief is replaced, not merged, with a new object that reads its own nested
            // fields.
            Player_gang_info = new TPlayerGangBrief();
            Player_gang_info.Read(iprot);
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
    TStruct struc = new TStruct("GangPlayerStatusChangedMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A Player_id of 0 is still sent when flagged. Only an unset id is left out.
    if (__isset.player_id) {
      field.Name = "player_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Player_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.status_change) {
      field.Name = "status_change";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Status_change);
      oprot.WriteFieldEnd();
    }
    // A null brief is left off the wire even when flagged, so the reader's Player_gang_info stays
    // as it was.
    if (Player_gang_info != null && __isset.player_gang_info) {
      field.Name = "player_gang_info";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      Player_gang_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
