/*
 * Wraps a single string step as Thrift field 1 of type UTF8. Write encodes it only when the
 * property has been assigned a non-null value, and Read decodes it through the same setter, so
 * __isset.step shows whether the input carried it.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class SetHNUTutorialFixedStepMessage : TBase
{
  private string _step;

  [Serializable]
  public struct Isset {
    public bool step;
  }

  public SetHNUTutorialFixedStepMessage() {
  }

  public string Step {
    get {
      return _step;
    }
    set {
      __isset.step = true;
      this._step = value;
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
          // A field 1 that is not of string type, and every other id, is skipped, so the step
          // stays unset.
          if (field.Type == TType.UTF8) {
            Step = iprot.ReadString();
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
    TStruct struc = new TStruct("SetHNUTutorialFixedStepMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An empty string is still sent; only null or a step that was never assigned is left out.
    if (Step != null && __isset.step) {
      field.Name = "step";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Step);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
