/*
 * Carries a 32-bit NewMissionID as Thrift field 1. The setter sets the presence flag, and Read
 * fills the field only for a matching I32 tag, skipping the rest. Write sends the ID only when
 * flagged, followed by the stop marker.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BuyNewMissionMessage : TBase
{
  private int _newMissionID;

  [Serializable]
  public struct Isset {
    public bool newMissionID;
  }

  public BuyNewMissionMessage() {
  }

  public int NewMissionID {
    get {
      return _newMissionID;
    }
    set {
      __isset.newMissionID = true;
      this._newMissionID = value;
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
          // A field 1 with another type is skipped, so NewMissionID keeps 0 and its flag stays
          // false.
          if (field.Type == TType.I32) {
            NewMissionID = iprot.ReadI32();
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
    TStruct struc = new TStruct("BuyNewMissionMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An ID of 0 is still sent once flagged.
    if (__isset.newMissionID) {
      field.Name = "newMissionID";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(NewMissionID);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
