/*
 * Holds four player values (two energy counts, life and a dodge ratio) and converts them to and
 * from a Thrift protocol stream. Each property setter raises a matching flag in __isset. Write
 * sends only the flagged fields, so a value the caller never assigned is left off the wire rather
 * than sent as zero. Read walks incoming fields by numeric ID and assigns through the same
 * setters, so every field it accepts is flagged for a later Write.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TPlayerAttribute : TBase
{
  private int _max_energy;
  private int _life;
  private double _dodge_ratio;
  private int _energy;

  /// <summary>
  /// One flag per field. A field counts as present only when its flag is true, whatever its value,
  /// so an assigned 0 and an unassigned 0 are told apart here.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool max_energy;
    public bool life;
    public bool dodge_ratio;
    public bool energy;
  }

  public TPlayerAttribute() {
  }

  public int Max_energy {
    get {
      return _max_energy;
    }
    set {
      __isset.max_energy = true;
      this._max_energy = value;
    }
  }

  public int Life {
    get {
      return _life;
    }
    set {
      __isset.life = true;
      this._life = value;
    }
  }

  public double Dodge_ratio {
    get {
      return _dodge_ratio;
    }
    set {
      __isset.dodge_ratio = true;
      this._dodge_ratio = value;
    }
  }

  public int Energy {
    get {
      return _energy;
    }
    set {
      __isset.energy = true;
      this._energy = value;
    }
  }

  public Isset __isset;

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    // Loops until the Stop marker, and fields may arrive in any order. A field absent from the
    // stream keeps whatever value and flag this instance already had, because nothing is reset
    // first.
    while (true)
    {
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            Max_energy = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // A known ID with the wrong wire type is skipped, not converted. For example, ID 2 sent as
        // a Double leaves Life and its flag untouched.
        case 2:
          if (field.Type == TType.I32) {
            Life = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Double) {
            Dodge_ratio = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Energy = iprot.ReadI32();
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
    TStruct struc = new TStruct("TPlayerAttribute");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Fields go out in ID order, each only if flagged. With no flags set, the output is an empty
    // struct holding just the stop marker.
    if (__isset.max_energy) {
      field.Name = "max_energy";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Max_energy);
      oprot.WriteFieldEnd();
    }
    if (__isset.life) {
      field.Name = "life";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Life);
      oprot.WriteFieldEnd();
    }
    if (__isset.dodge_ratio) {
      field.Name = "dodge_ratio";
      field.Type = TType.Double;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Dodge_ratio);
      oprot.WriteFieldEnd();
    }
    if (__isset.energy) {
      field.Name = "energy";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Energy);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
