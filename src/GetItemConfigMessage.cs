/*
 * Request carrying one optional int, version, as field 1; the setter flags it, Write sends it only
 * when flagged, and Read assigns it only if field 1 arrives as I32, skipping everything else.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class GetItemConfigMessage : TBase
{
  private int _version;

  [Serializable]
  public struct Isset {
    public bool version;
  }

  public GetItemConfigMessage() {
  }

  public int Version {
    get {
      return _version;
    }
    set {
      __isset.version = true;
      this._version = value;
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
            Version = iprot.ReadI32();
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
    TStruct struc = new TStruct("GetItemConfigMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // The flag, not the value, decides output: Version = 0 set explicitly is sent as 0, while an
    // unset version omits the field.
    if (__isset.version) {
      field.Name = "version";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Version);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
