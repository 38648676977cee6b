/*
 * Pairs a player's 64-bit ID with an optional nested gang summary and serializes both over a
 * Thrift protocol. Setters flag fields in __isset, and Read assigns through them. Write emits only
 * flagged fields, and the nested summary must also be non-null.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TPlayerBrief : TBase
{
  private long _id;
  private TPlayerGangBrief _gang_info;

  [Serializable]
  public struct Isset {
    public bool id;
    public bool gang_info;
  }

  public TPlayerBrief() {
  }

  public long Id {
    get {
      return _id;
    }
    set {
      __isset.id = true;
      this._id = value;
    }
  }

  public TPlayerGangBrief Gang_info {
    get {
      return _gang_info;
    }
    set {
      __isset.gang_info = true;
      this._gang_info = value;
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
            Id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // The gang summary uses field ID 12, not 2. A fresh TPlayerGangBrief is created and reads
        // its own fields up to its own stop marker, so a repeated field 12 replaces the earlier
        // object.
        case 12:
          if (field.Type == TType.Struct) {
            Gang_info = new TPlayerGangBrief();
            Gang_info.Read(iprot);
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
    TStruct struc = new TStruct("TPlayerBrief");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.id) {
      field.Name = "id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Id);
      oprot.WriteFieldEnd();
    }
    // Assigning null to Gang_info still raises its flag, so this null check is what keeps a null
    // reference from being written.
    if (Gang_info != null && __isset.gang_info) {
      field.Name = "gang_info";
      field.Type = TType.Struct;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      Gang_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
