/*
 * Carries a single integer result_code, field ID 1, as a Thrift struct; Read sets it through the
 * property only when field 1 arrives as I32, and Write sends it only once the property has been
 * assigned.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class PNRegisterResponseMessage : TBase
{
  private int _result_code;

  [Serializable]
  public struct Isset {
    public bool result_code;
  }

  public PNRegisterResponseMessage() {
  }

  /// <summary>
  /// The setter is the only place the flag is raised, so assigning 0 still makes Write emit field 1
  /// with value 0.
  /// </summary>
  public int Result_code {
    get {
      return _result_code;
    }
    set {
      __isset.result_code = true;
      this._result_code = value;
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
            Result_code = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Any other field ID is skipped by its wire type and ignored.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("PNRegisterResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.result_code) {
      field.Name = "result_code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Result_code);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
