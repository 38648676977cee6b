/*
 * Carries a chat response made of a double timestamp and a nested TDialog, and moves it to and
 * from a Thrift protocol stream. Setters flag their field in __isset. Read restores the timestamp
 * directly and has the TDialog read itself from the stream. Write emits the timestamp whenever it
 * is flagged and the dialog only when it is also non-null.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class ChatResponseMessage : TBase
{
  private double _timestamp;
  private TDialog _dialog;

  [Serializable]
  public struct Isset {
    public bool timestamp;
    public bool dialog;
  }

  public ChatResponseMessage() {
  }

  public double Timestamp {
    get {
      return _timestamp;
    }
    set {
      __isset.timestamp = true;
      this._timestamp = value;
    }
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
          // The timestamp is accepted only with the Double wire type. Any other type under ID 1 is
          // skipped.
          if (field.Type == TType.Double) {
            Timestamp = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            // A new TDialog is stored and flagged before it reads its own fields, so the outer
            // loop resumes after the nested struct ends.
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
    TStruct struc = new TStruct("ChatResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A timestamp of 0.0 is sent once it is flagged, since doubles have no null state.
    if (__isset.timestamp) {
      field.Name = "timestamp";
      field.Type = TType.Double;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Timestamp);
      oprot.WriteFieldEnd();
    }
    if (Dialog != null && __isset.dialog) {
      field.Name = "dialog";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Dialog.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
