/*
 * Carries a reply to a gang invitation: the gang's id and whether the invitation is accepted.
 * Setters raise the matching __isset flags, and Read assigns fields 1 and 2 only when their wire
 * types are I64 and Bool. Write emits only flagged fields, in ID order, followed by the stop
 * marker.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class GangHandleInvitationMessage : TBase
{
  private long _gang_id;
  private bool _is_accept;

  [Serializable]
  public struct Isset {
    public bool gang_id;
    public bool is_accept;
  }

  public GangHandleInvitationMessage() {
  }

  public long Gang_id {
    get {
      return _gang_id;
    }
    set {
      __isset.gang_id = true;
      this._gang_id = value;
    }
  }

  public bool Is_accept {
    get {
      return _is_accept;
    }
    set {
      __isset.is_accept = true;
      this._is_accept = value;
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
          if (field.Type == TType.I64) {
            Gang_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Bool) {
            Is_accept = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Every field, even a skipped one, is closed before the next header is read.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GangHandleInvitationMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.gang_id) {
      field.Name = "gang_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Gang_id);
      oprot.WriteFieldEnd();
    }
    // Is_accept goes out whenever it is flagged, so an explicit false is sent. A value that was
    // never assigned is omitted, and the receiving side's fresh instance then holds false with its
    // flag clear.
    if (__isset.is_accept) {
      field.Name = "is_accept";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_accept);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
