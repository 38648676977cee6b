/*
 * Carries a single 64-bit gang id in Thrift's tagged-field format. The Gang_id setter raises
 * __isset.gang_id, Read assigns through that setter when field 1 arrives as an I64, and Write
 * emits field 1 only while the flag is set.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class GangApplyMessage : TBase
{
  private long _gang_id;

  [Serializable]
  public struct Isset {
    public bool gang_id;
  }

  public GangApplyMessage() {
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
          if (field.Type == TType.I64) {
            Gang_id = iprot.ReadI64();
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
    TStruct struc = new TStruct("GangApplyMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An id left at its default 0 is written only if it was assigned, because the flag, not the
    // value, decides.
    if (__isset.gang_id) {
      field.Name = "gang_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Gang_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
