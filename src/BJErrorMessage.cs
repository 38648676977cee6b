/*
 * Wraps a single BJError value, sent through Thrift as a 32-bit integer under field ID 1 and
 * written only after the Error property has been assigned.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJErrorMessage : TBase
{
  private BJError _error;

  [Serializable]
  public struct Isset {
    public bool error;
  }

  public BJErrorMessage() {
  }

  public BJError Error {
    get {
      return _error;
    }
    set {
      __isset.error = true;
      this._error = value;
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
            // The cast accepts any 32-bit value, so a number that is not a named BJError member is
            // stored as is rather than rejected.
            Error = (BJError)iprot.ReadI32();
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
    TStruct struc = new TStruct("BJErrorMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // With Error unassigned, only the Stop marker is written, and Read on the other end yields an
    // instance with no flag raised.
    if (__isset.error) {
      field.Name = "error";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Error);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
