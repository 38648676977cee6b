/*
 * Carries one GENERIC_CODE result as Thrift field 1. It travels as a 32-bit int and is converted
 * to and from the enum on read and write.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class UnblockPlayerResponseMessage : TBase
{
  private GENERIC_CODE _code;

  [Serializable]
  public struct Isset {
    public bool code;
  }

  public UnblockPlayerResponseMessage() {
  }

  public GENERIC_CODE Code {
    get {
      return _code;
    }
    set {
      __isset.code = true;
      this._code = value;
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
            // The cast accepts any int, so a number GENERIC_CODE doesn't name still becomes a Code
            // value rather than failing. Callers comparing against named values must allow for
            // that.
            Code = (GENERIC_CODE)iprot.ReadI32();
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
    TStruct struc = new TStruct("UnblockPlayerResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.code) {
      field.Name = "code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Written as its underlying int, so the value round-trips unchanged even if it isn't a named
      // member.
      oprot.WriteI32((int)Code);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
