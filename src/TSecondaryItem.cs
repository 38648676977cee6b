/*
 * Holds an item record of base info, a list of effects, a passive flag and an apply interval, and
 * converts it to and from a Thrift protocol stream. Each property setter also sets the matching
 * flag in __isset. Read fills the record through those setters, so any field that arrived is
 * marked set. Write emits only flagged fields, and the two reference fields must also be non-null.
 * Fields with unknown IDs or unexpected wire types are skipped, and fields missing from the input
 * keep the value and flag the object already had.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class TSecondaryItem : TBase
{
  private TItemBase _base_info;
  private List<TItemEffect> _effects;
  private bool _is_passive;
  private double _apply_interval;

  /// <summary>
  /// One flag per field, true once its setter has run. A value type such as Is_passive can't show
  /// absence by itself, so this flag is what tells false apart from never set.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool base_info;
    public bool effects;
    public bool is_passive;
    public bool apply_interval;
  }

  public TSecondaryItem() {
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

  public List<TItemEffect> Effects {
    get {
      return _effects;
    }
    set {
      __isset.effects = true;
      this._effects = value;
    }
  }

  public bool Is_passive {
    get {
      return _is_passive;
    }
    set {
      __isset.is_passive = true;
      this._is_passive = value;
    }
  }

  public double Apply_interval {
    get {
      return _apply_interval;
    }
    set {
      __isset.apply_interval = true;
      this._apply_interval = value;
    }
  }

  /// <summary>
  /// Clearing a flag here keeps Write from emitting that field while its value stays.
  /// </summary>
  public Isset __isset;

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    // Loops field by field until the stop marker. Each case checks the wire type before reading,
    // because reading the wrong type would misread the bytes that follow; Skip consumes the value
    // instead.
    while (true)
    {
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.Struct) {
            Base_info = new TItemBase();
            Base_info.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // A new list replaces any earlier one, so reading into a reused object doesn't
              // append to old effects. The count comes from the list header: a header of 3 reads
              // exactly three TItemEffect structs.
              Effects = new List<TItemEffect>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TItemEffect _elem3;
                _elem3 = new TItemEffect();
                _elem3.Read(iprot);
                Effects.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Bool) {
            Is_passive = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Double) {
            Apply_interval = iprot.ReadDouble();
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
    TStruct struc = new TStruct("TSecondaryItem");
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
    if (Effects != null && __isset.effects) {
      field.Name = "effects";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The header declares struct elements and the current count, so the list must not change
        // between this call and the loop.
        oprot.WriteListBegin(new TList(TType.Struct, Effects.Count));
        foreach (TItemEffect _iter4 in Effects)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Value-type fields are gated only by their flag, so an Is_passive set to false is still
    // written, while one never set is left out.
    if (__isset.is_passive) {
      field.Name = "is_passive";
      field.Type = TType.Bool;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_passive);
      oprot.WriteFieldEnd();
    }
    if (__isset.apply_interval) {
      field.Name = "apply_interval";
      field.Type = TType.Double;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Apply_interval);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
