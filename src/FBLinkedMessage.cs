/*
 * Wraps a single session_id string (field ID 1) as a Thrift struct. The setter raises its flag.
 * Write sends the string only when it is flagged and non-null, and Read accepts it only when it is
 * tagged UTF8, skipping anything else.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class FBLinkedMessage : TBase
{
  private string _session_id;

  [Serializable]
  public struct Isset {
    public bool session_id;
  }

  public FBLinkedMessage() {
  }

  public string Session_id {
    get {
      return _session_id;
    }
    set {
      __isset.session_id = true;
      this._session_id = value;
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
            Session_id = iprot.ReadString();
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
    TStruct struc = new TStruct("FBLinkedMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An empty string is non-null and is still written; only null or a cleared flag leaves the
    // field out.
    if (Session_id != null && __isset.session_id) {
      field.Name = "session_id";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Session_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
