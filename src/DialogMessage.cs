/*
 * Wraps a single TDialog and moves it to and from a Thrift protocol stream as field 1. Assigning
 * Dialog flags it in __isset. Read creates a TDialog that reads its own fields, and Write emits it
 * only when it is both flagged and non-null.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class DialogMessage : TBase
{
  private TDialog _dialog;

  [Serializable]
  public struct Isset {
    public bool dialog;
  }

  public DialogMessage() {
  }

  public TDialog Dialog {
    get {
      return _dialog;
    }
    set {
      __isset.dialog = true;
      this._dialog = value;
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
          if (field.Type == TType.Struct) {
            // The dialog is created and flagged before its nested read, so the flag is true even
            // if that read throws partway.
            Dialog = new TDialog();
            Dialog.Read(iprot);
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
    TStruct struc = new TStruct("DialogMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Serialization of the nested fields is delegated to TDialog.Write, between the field begin
    // and end markers.
    if (Dialog != null && __isset.dialog) {
      field.Name = "dialog";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Dialog.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
