/*
 * Carries one 32-bit mission id as Thrift field 1. It is set through Mission_id, which also flags
 * it in __isset so that Write sends it.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class ValidateMissionStateMessage : TBase
{
  private int _mission_id;

  [Serializable]
  public struct Isset {
    public bool mission_id;
  }

  public ValidateMissionStateMessage() {
  }

  public int Mission_id {
    get {
      return _mission_id;
    }
    set {
      __isset.mission_id = true;
      this._mission_id = value;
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
          // A mission id under any other wire type, or any other field ID, is skipped, so the
          // object may end the read with no id set.
          if (field.Type == TType.I32) {
            Mission_id = iprot.ReadI32();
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
    TStruct struc = new TStruct("ValidateMissionStateMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Without the flag, Write sends only the stop marker, so a reader sees no mission id at all
    // rather than 0.
    if (__isset.mission_id) {
      field.Name = "mission_id";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Mission_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
