/*
 * Holds two doubles, money and wampum per mastery point, and moves them through a Thrift protocol
 * as field ids 1 and 2. Setters flag each field in __isset so that Write sends only the values
 * that were read or assigned. With neither flag set, Write emits an empty struct.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class ItemSettings : TBase
{
  private double _money_per_mastery_point;
  private double _wampum_per_mastery_point;

  [Serializable]
  public struct Isset {
    public bool money_per_mastery_point;
    public bool wampum_per_mastery_point;
  }

  public ItemSettings() {
  }

  public double Money_per_mastery_point {
    get {
      return _money_per_mastery_point;
    }
    set {
      __isset.money_per_mastery_point = true;
      this._money_per_mastery_point = value;
    }
  }

  public double Wampum_per_mastery_point {
    get {
      return _wampum_per_mastery_point;
    }
    set {
      __isset.wampum_per_mastery_point = true;
      this._wampum_per_mastery_point = value;
    }
  }

  /// <summary>
  /// Only flagged fields are serialised. A value left at its default 0.0 and never assigned is
  /// omitted, while an explicitly assigned 0.0 is sent.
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
          // A field id 1 sent as another type, such as I32, is skipped rather than converted, so
          // Money_per_mastery_point keeps its previous value.
          if (field.Type == TType.Double) {
            Money_per_mastery_point = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Double) {
            Wampum_per_mastery_point = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Called after every field, including skipped ones, so the protocol stays aligned for the
      // next field header.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("ItemSettings");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.money_per_mastery_point) {
      field.Name = "money_per_mastery_point";
      field.Type = TType.Double;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Money_per_mastery_point);
      oprot.WriteFieldEnd();
    }
    if (__isset.wampum_per_mastery_point) {
      field.Name = "wampum_per_mastery_point";
      field.Type = TType.Double;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Wampum_per_mastery_point);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
