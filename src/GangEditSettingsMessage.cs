/*
 * Carries one requested gang type change as field 1. The New_type setter raises __isset.new_type,
 * Read assigns it only when field 1 arrives as an I32, and Write emits it only while that flag is
 * set.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class GangEditSettingsMessage : TBase
{
  private GANG_TYPE _new_type;

  [Serializable]
  public struct Isset {
    public bool new_type;
  }

  public GangEditSettingsMessage() {
  }

  public GANG_TYPE New_type {
    get {
      return _new_type;
    }
    set {
      __isset.new_type = true;
      this._new_type = value;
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
            // The cast keeps any integer, so values outside GANG_TYPE's named members pass through
            // unchanged.
            New_type = (GANG_TYPE)iprot.ReadI32();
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
    TStruct struc = new TStruct("GangEditSettingsMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A type that was never assigned is left out entirely rather than written as 0.
    if (__isset.new_type) {
      field.Name = "new_type";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)New_type);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
