/*
 * Carries the reply to a gang application: a result code, the gang id, whether the player was
 * joined automatically, a player gang summary and a dialog. Read walks tagged fields until the
 * stop marker and assigns each match through its property, which raises the matching __isset flag.
 * Nested TPlayerGangBrief and TDialog values are built fresh and read in place. Write emits fields
 * 1 to 5 in ID order, skipping any whose flag is clear or whose object reference is null.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class GangApplyResponseMessage : TBase
{
  private GANG_APPLY_CODE _result_code;
  private long _gang_id;
  private bool _auto_joined;
  private TPlayerGangBrief _player_gang_info;
  private TDialog _dialog;

  [Serializable]
  public struct Isset {
    public bool result_code;
    public bool gang_id;
    public bool auto_joined;
    public bool player_gang_info;
    public bool dialog;
  }

  public GangApplyResponseMessage() {
  }

  public GANG_APPLY_CODE Result_code {
    get {
      return _result_code;
    }
    set {
      __isset.result_code = true;
      this._result_code = value;
    }
  }

  public long Gang_id {
    get {
      return _gang_id;
    }
    set {
      __isset.gang_id = true;
      this._gang_id = value;
    }
  }

  public bool Auto_joined {
    get {
      return _auto_joined;
    }
    set {
      __isset.auto_joined = true;
      this._auto_joined = value;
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

  public TDialog Dialog {
    get {
      return _dialog;
    }
    set {
      __isset.dialog = true;
      this._dialog = value;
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
          if (field.Type == TType.I32) {
            // The enum cast does not check the integer, so a code unknown to GANG_APPLY_CODE is
            // kept as that raw number and written back unchanged.
            Result_code = (GANG_APPLY_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            Gang_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Bool) {
            Auto_joined = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
            // A new object is assigned before its Read runs, so the flag and reference are already
            // set even if the nested read throws partway.
            Player_gang_info = new TPlayerGangBrief();
            Player_gang_info.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Struct) {
            Dialog = new TDialog();
            Dialog.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs, and known IDs with an unexpected wire type, are skipped so the rest of the
        // message still parses.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GangApplyResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.result_code) {
      field.Name = "result_code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Result_code);
      oprot.WriteFieldEnd();
    }
    if (__isset.gang_id) {
      field.Name = "gang_id";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Gang_id);
      oprot.WriteFieldEnd();
    }
    // Auto_joined is written whenever it is flagged, so an assigned false is sent explicitly and
    // an unassigned value is simply absent.
    if (__isset.auto_joined) {
      field.Name = "auto_joined";
      field.Type = TType.Bool;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Auto_joined);
      oprot.WriteFieldEnd();
    }
    // Nested structs need both a non-null reference and a set flag; assigning null raises the flag
    // but keeps field 4 off the wire.
    if (Player_gang_info != null && __isset.player_gang_info) {
      field.Name = "player_gang_info";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      Player_gang_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Dialog != null && __isset.dialog) {
      field.Name = "dialog";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      Dialog.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
