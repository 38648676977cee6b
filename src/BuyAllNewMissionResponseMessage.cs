/*
 * Returns one boolean, Success_code, as Thrift field 1. The setter flags the field, and Read
 * assigns it only when field 1 is typed Bool. Write emits it only when flagged.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BuyAllNewMissionResponseMessage : TBase
{
  private bool _success_code;

  [Serializable]
  public struct Isset {
    public bool success_code;
  }

  public BuyAllNewMissionResponseMessage() {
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
          if (field.Type == TType.Bool) {
            Success_code = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped, so a reader still decodes messages that carry extra fields.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("BuyAllNewMissionResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An unflagged result is omitted, so a reader sees Success_code as false with its flag clear.
    // Checking __isset tells that apart from an explicit false.
    if (__isset.success_code) {
      field.Name = "success_code";
      field.Type = TType.Bool;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Success_code);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
