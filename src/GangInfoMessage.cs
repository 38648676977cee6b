/*
 * Requests information on a gang, given by a 64-bit gang id in field 1 and a list type in field 2.
 * Setting either property flags it in __isset, and Write sends only flagged fields. Read sets the
 * properties, and so the flags, for whichever of the two arrive with the expected type.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class GangInfoMessage : TBase
{
  private long _gang_id;
  private GANG_LIST_MEMBER_TYPE _list_type;

  [Serializable]
  public struct Isset {
    public bool gang_id;
    public bool list_type;
  }

  public GangInfoMessage() {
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

  public GANG_LIST_MEMBER_TYPE List_type {
    get {
      return _list_type;
    }
    set {
      __isset.list_type = true;
      this._list_type = value;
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
      // IDs other than 1 and 2 are skipped, as is either ID with a different wire type, so the
      // field keeps its prior value.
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
          if (field.Type == TType.I32) {
            // Any int is cast to GANG_LIST_MEMBER_TYPE without checking that it names a member.
            List_type = (GANG_LIST_MEMBER_TYPE)iprot.ReadI32();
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
    TStruct struc = new TStruct("GangInfoMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An unset gang id is left out entirely, so the reader keeps 0 with its flag false. An
    // explicit 0 that was set is still sent.
    if (__isset.gang_id) {
      field.Name = "gang_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Gang_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.list_type) {
      field.Name = "list_type";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)List_type);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
