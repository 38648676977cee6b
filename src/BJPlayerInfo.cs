/*
 * Describes a player as an I64 id with two UTF8 strings, name and clothes, exchanged over a Thrift
 * protocol as fields 1 to 3. Setters mark __isset, Read fills the fields through those setters
 * when ID and type match, and Write emits them in ID order.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJPlayerInfo : TBase
{
  private long _id;
  private string _name;
  private string _clothes;

  [Serializable]
  public struct Isset {
    public bool id;
    public bool name;
    public bool clothes;
  }

  public BJPlayerInfo() {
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

  public string Name {
    get {
      return _name;
    }
    set {
      __isset.name = true;
      this._name = value;
    }
  }

  public string Clothes {
    get {
      return _clothes;
    }
    set {
      __isset.clothes = true;
      this._clothes = value;
    }
  }

  /// <summary>
  /// For the strings the flag alone is not enough: assigning null sets the flag, but Write still
  /// leaves that field out.
  /// </summary>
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
        case 2:
          // The string wire type is checked here; a field 2 of any other type is skipped and Name
          // stays null.
          if (field.Type == TType.UTF8) {
            Name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Clothes = iprot.ReadString();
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
    TStruct struc = new TStruct("BJPlayerInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Id has no null state, so only its flag decides whether it is written; an explicit 0 goes
    // out, while an unset one does not.
    if (__isset.id) {
      field.Name = "id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Id);
      oprot.WriteFieldEnd();
    }
    if (Name != null && __isset.name) {
      field.Name = "name";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
    }
    if (Clothes != null && __isset.clothes) {
      field.Name = "clothes";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Clothes);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
