/*
 * Returns a result code and two integer amounts, money and wampum, as a Thrift struct with IDs 1
 * to 3. All three are value types, so Write sends each one whenever its __isset flag is raised,
 * whatever its value, and omits it otherwise. Read raises a flag, through the setters, only for a
 * field that arrives tagged I32.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class FBLinkedResponseMessage : TBase
{
  private FB_LINKED_RESULT_CODE _result_code;
  private int _money;
  private int _wampum;

  [Serializable]
  public struct Isset {
    public bool result_code;
    public bool money;
    public bool wampum;
  }

  public FBLinkedResponseMessage() {
  }

  public FB_LINKED_RESULT_CODE Result_code {
    get {
      return _result_code;
    }
    set {
      __isset.result_code = true;
      this._result_code = value;
    }
  }

  public int Money {
    get {
      return _money;
    }
    set {
      __isset.money = true;
      this._money = value;
    }
  }

  public int Wampum {
    get {
      return _wampum;
    }
    set {
      __isset.wampum = true;
      this._wampum = value;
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
            // The cast accepts any int without checking it against FB_LINKED_RESULT_CODE, so an
            // unlisted code is kept as its plain number.
            Result_code = (FB_LINKED_RESULT_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Wampum = iprot.ReadI32();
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
    TStruct struc = new TStruct("FBLinkedResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A flagged zero is still written, so the receiver sees money 0 as present; an unflagged field
    // is absent and stays unflagged after Read.
    if (__isset.result_code) {
      field.Name = "result_code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Result_code);
      oprot.WriteFieldEnd();
    }
    if (__isset.money) {
      field.Name = "money";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Money);
      oprot.WriteFieldEnd();
    }
    if (__isset.wampum) {
      field.Name = "wampum";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wampum);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
