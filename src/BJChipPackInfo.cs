/*
 * Holds a 64-bit chips count and a 32-bit wampum count and moves them to and from a Thrift
 * protocol. Setting either property also raises its flag in __isset, and Write emits only flagged
 * fields, so a value never assigned is left out of the output rather than sent as zero. Read fills
 * fields by numeric ID through the same setters, so a decoded instance has flags raised for
 * exactly the fields that arrived.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJChipPackInfo : TBase
{
  private long _chips;
  private int _wampum;

  [Serializable]
  public struct Isset {
    public bool chips;
    public bool wampum;
  }

  public BJChipPackInfo() {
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

  public int Wampum {
    get {
      return _wampum;
    }
    set {
      __isset.wampum = true;
      this._wampum = value;
    }
  }

  /// <summary>
  /// Presence flags, which this class only ever sets to true, so a flag stays raised once its
  /// property has been assigned, even to 0.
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
            Chips = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Wampum = iprot.ReadI32();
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
    TStruct struc = new TStruct("BJChipPackInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.chips) {
      field.Name = "chips";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Chips);
      oprot.WriteFieldEnd();
    }
    if (__isset.wampum) {
      field.Name = "wampum";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wampum);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
