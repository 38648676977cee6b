/*
 * Wraps a single string, gcm_reg_id, for Thrift transfer. The setter marks it present. Read fills
 * it from field 1 when the wire type is UTF8 and skips anything else. Write sends it only when it
 * is both marked and non-null.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class SignOutMessage : TBase
{
  private string _gcm_reg_id;

  [Serializable]
  public struct Isset {
    public bool gcm_reg_id;
  }

  public SignOutMessage() {
  }

  public string Gcm_reg_id {
    get {
      return _gcm_reg_id;
    }
    set {
      __isset.gcm_reg_id = true;
      this._gcm_reg_id = value;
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
          if (field.Type == TType.UTF8) {
            Gcm_reg_id = iprot.ReadString();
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
    TStruct struc = new TStruct("SignOutMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Setting Gcm_reg_id to null still sets the flag, but this check keeps the field out, so the
    // message then holds only the stop marker.
    if (Gcm_reg_id != null && __isset.gcm_reg_id) {
      field.Name = "gcm_reg_id";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Gcm_reg_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
