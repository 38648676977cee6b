/*
 * Carries a gang creation request: name, tag and motto strings plus a GANG_TYPE. Each setter
 * raises its __isset flag, and Read assigns matching fields through those setters as it walks
 * tagged fields to the stop marker. Write emits fields 1 to 4 in order. The strings go out only
 * when flagged and non-null; the type goes out whenever it is flagged.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class GangCreationMessage : TBase
{
  private string _gang_name;
  private string _gang_tag;
  private string _gang_motto;
  private GANG_TYPE _gang_type;

  [Serializable]
  public struct Isset {
    public bool gang_name;
    public bool gang_tag;
    public bool gang_motto;
    public bool gang_type;
  }

  public GangCreationMessage() {
  }

  public string Gang_name {
    get {
      return _gang_name;
    }
    set {
      __isset.gang_name = true;
      this._gang_name = value;
    }
  }

  public string Gang_tag {
    get {
      return _gang_tag;
    }
    set {
      __isset.gang_tag = true;
      this._gang_tag = value;
    }
  }

  public string Gang_motto {
    get {
      return _gang_motto;
    }
    set {
      __isset.gang_motto = true;
      this._gang_motto = value;
    }
  }

  public GANG_TYPE Gang_type {
    get {
      return _gang_type;
    }
    set {
      __isset.gang_type = true;
      this._gang_type = value;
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
          // Only a UTF8 wire type is accepted for field 1; any other type is skipped and Gang_name
          // keeps its previous value.
          if (field.Type == TType.UTF8) {
            Gang_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Gang_tag = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Gang_motto = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            // The cast keeps any integer, including one with no named GANG_TYPE member.
            Gang_type = (GANG_TYPE)iprot.ReadI32();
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
    TStruct struc = new TStruct("GangCreationMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Setting Gang_name to null raises its flag but still omits field 1, since both checks must
    // pass.
    if (Gang_name != null && __isset.gang_name) {
      field.Name = "gang_name";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Gang_name);
      oprot.WriteFieldEnd();
    }
    if (Gang_tag != null && __isset.gang_tag) {
      field.Name = "gang_tag";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Gang_tag);
      oprot.WriteFieldEnd();
    }
    if (Gang_motto != null && __isset.gang_motto) {
      field.Name = "gang_motto";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Gang_motto);
      oprot.WriteFieldEnd();
    }
    // The type has no null case, so an assigned default value of 0 is written like any other
    // value.
    if (__isset.gang_type) {
      field.Name = "gang_type";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Gang_type);
      oprot.WriteFieldEnd();
    }
    // The stop marker closes the field list; the reading side loops until it sees it.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
