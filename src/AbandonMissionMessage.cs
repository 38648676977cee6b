/*
 * Carries a single mission ID as a Thrift struct: Read fills it field by field from a protocol
 * stream, and Write emits only the fields flagged as set, so a message whose MissionID was never
 * assigned serialises as an empty struct.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class AbandonMissionMessage : TBase
{
  private int _missionID;

  [Serializable]
  public struct Isset {
    public bool missionID;
  }

  public AbandonMissionMessage() {
  }

  public int MissionID {
    get {
      return _missionID;
    }
    set {
      // Assigning through the property, including from Read, is what marks the field for Write; a
      // value of 0 still counts as set.
      __isset.missionID = true;
      this._missionID = value;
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
            MissionID = iprot.ReadI32();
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
    TStruct struc = new TStruct("AbandonMissionMessage");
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
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
