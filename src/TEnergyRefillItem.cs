/*
 * Stores one TItemBase under Thrift field ID 1 and converts it to and from a protocol stream,
 * leaving the nested item's fields to TItemBase's own Read and Write. Read assigns through the
 * Base_info setter, so a decoded item is flagged in __isset and will be written back by Write.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TEnergyRefillItem : TBase
{
  private TItemBase _base_info;

  [Serializable]
  public struct Isset {
    public bool base_info;
  }

  public TEnergyRefillItem() {
  }

  public TItemBase Base_info {
    get {
      return _base_info;
    }
    set {
      __isset.base_info = true;
      this._base_info = value;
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
          // Field 1 is accepted only as a Struct; a new TItemBase replaces any earlier one and
          // reads its fields from the same stream.
          if (field.Type == TType.Struct) {
            Base_info = new TItemBase();
            Base_info.Read(iprot);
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
    TStruct struc = new TStruct("TEnergyRefillItem");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Base_info != null && __isset.base_info) {
      field.Name = "base_info";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Base_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
