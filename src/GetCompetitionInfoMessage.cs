/*
 * Requests competition info, with one optional boolean, Previous, in field 1. Its setter flags it
 * in __isset, and Write sends it only when flagged. Read sets it through the setter when a Bool
 * arrives.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class GetCompetitionInfoMessage : TBase
{
  private bool _previous;

  [Serializable]
  public struct Isset {
    public bool previous;
  }

  public GetCompetitionInfoMessage() {
  }

  public bool Previous {
    get {
      return _previous;
    }
    set {
      __isset.previous = true;
      this._previous = value;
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
          // If field 1 has any other type it is skipped, leaving Previous false and unflagged on a
          // new instance.
          if (field.Type == TType.Bool) {
            Previous = iprot.ReadBool();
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
    TStruct struc = new TStruct("GetCompetitionInfoMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An explicit false is sent when flagged, and an unset value sends nothing. The reader sees
    // false either way unless it checks the flag.
    if (__isset.previous) {
      field.Name = "previous";
      field.Type = TType.Bool;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Previous);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
