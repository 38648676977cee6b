/*
 * Carries the reply to an application decision: a result code, the target player's id, the approve
 * flag echoed back, a TGangPlayerBrief summary of that player and a TDialog. Read loops over
 * tagged fields until the stop marker, assigning through setters that raise __isset flags and
 * reading nested structs into freshly built objects. Write emits fields 1 to 5 in ID order. Value
 * fields need only a set flag, while the two struct fields also need a non-null reference.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class GangHandleApplicationResponseMessage : TBase
{
  private GANG_HANDLE_APPLICATION_CODE _result_code;
  private long _target_player_id;
  private bool _is_approve;
  private TGangPlayerBrief _target_player_info;
  private TDialog _dialog;

  [Serializable]
  public struct Isset {
    public bool result_code;
    public bool target_player_id;
    public bool is_approve;
    public bool target_player_info;
    public bool dialog;
  }

  public GangHandleApplicationResponseMessage() {
  }

  public GANG_HANDLE_APPLICATION_CODE Result_code {
    get {
      return _result_code;
    }
    set {
      __isset.result_code = true;
      this._result_code = value;
    }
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

  public TGangPlayerBrief Target_player_info {
    get {
      return _target_player_info;
    }
    set {
      __isset.target_player_info = true;
      this._target_player_info = value;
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
            // An unrecognized code number is kept by the cast and written back as the same
            // integer.
            Result_code = (GANG_HANDLE_APPLICATION_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            Target_player_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Bool) {
            Is_approve = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
            // The nested struct reads its own fields up to its own stop marker, which leaves the
            // stream at the outer struct's next field header.
            Target_player_info = new TGangPlayerBrief();
            Target_player_info.Read(iprot);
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
        // Fields with unknown IDs are skipped whole, so the message still parses when extra fields
        // are present.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Closing each field before the next header keeps the protocol in step, including after a
      // skip.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GangHandleApplicationResponseMessage");
    oprot.WriteStructBegin(struc);
    // One TField is reused; every branch overwrites Name, Type and ID before WriteFieldBegin, so
    // nothing carries over from the previous field.
    TField field = new TField();
    if (__isset.result_code) {
      field.Name = "result_code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Result_code);
      oprot.WriteFieldEnd();
    }
    if (__isset.target_player_id) {
      field.Name = "target_player_id";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Target_player_id);
      oprot.WriteFieldEnd();
    }
    // Is_approve is written whenever it is flagged, so an assigned false still appears as field 3.
    if (__isset.is_approve) {
      field.Name = "is_approve";
      field.Type = TType.Bool;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_approve);
      oprot.WriteFieldEnd();
    }
    // A null Target_player_info with its flag set is left out rather than written as an empty
    // struct.
    if (Target_player_info != null && __isset.target_player_info) {
      field.Name = "target_player_info";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      Target_player_info.Write(oprot);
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
