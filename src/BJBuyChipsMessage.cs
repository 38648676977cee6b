/*
 * Wraps a single 64-bit chip amount as Thrift field 1, read from and written to a protocol stream.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJBuyChipsMessage : TBase
{
  private long _chips;

  [Serializable]
  public struct Isset {
    public bool chips;
  }

  public BJBuyChipsMessage() {
  }

  public long Chips {
    get {
      return _chips;
    }
    set {
      __isset.chips = true;
      this._chips = value;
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
            // Reading through the property sets __isset.chips, so the value will be written back
            // out if the message is serialised again.
            Chips = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Other IDs are skipped, so extra fields are tolerated.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("BJBuyChipsMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A message with no Chips assigned writes only the stop marker, producing an empty struct.
    if (__isset.chips) {
      field.Name = "chips";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Chips);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
