/*
 * Pairs a mission ID with a boolean success code in a Thrift struct. Read walks the incoming
 * fields until the stop marker and assigns them through the properties, which raise the matching
 * Isset flags; Write consults those flags so only assigned fields reach the wire.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class AbandonMissionResponseMessage : TBase
{
  private int _missionID;
  private bool _success_code;

  [Serializable]
  public struct Isset {
    public bool missionID;
    public bool success_code;
  }

  public AbandonMissionResponseMessage() {
  }

  public int MissionID {
    get {
      return _missionID;
    }
    set {
      __isset.missionID = true;
      this._missionID = value;
    }
  }

  public bool Success_code {
    get {
      return _success_code;
    }
    set {
      __isset.success_code = true;
      this._success_code = value;
    }
  }

  /// <summary>
  /// Tracks which fields were assigned; on a new instance both flags are false, so Success_code
  /// being false cannot by itself tell a failure from a field that never arrived.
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
          if (field.Type == TType.I32) {
            MissionID = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Bool) {
            Success_code = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown field IDs are skipped rather than rejected, so a sender with extra fields still
        // parses.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("AbandonMissionResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.missionID) {
      field.Name = "missionID";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(MissionID);
      oprot.WriteFieldEnd();
    }
    if (__isset.success_code) {
      field.Name = "success_code";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Success_code);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
