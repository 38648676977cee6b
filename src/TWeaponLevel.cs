/*
 * Describes one weapon level: level, grade, damage and head-shot damage as 32-bit ints, plus a
 * list of TItemEffect and a TItemLevelUpConfig. These move to and from a Thrift protocol under
 * field IDs 1 to 6. Property setters flag each field in __isset, and Read assigns through the
 * setters while walking fields up to the stop marker. Write emits fields in ID order, each only if
 * flagged, and the list and config only if also non-null. Nested effects and the config read and
 * write themselves through their own Read and Write.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class TWeaponLevel : TBase
{
  private int _level;
  private int _grade;
  private int _damage;
  private int _damage_head_shoot;
  private List<TItemEffect> _effects;
  private TItemLevelUpConfig _levelup_cfg;

  [Serializable]
  public struct Isset {
    public bool level;
    public bool grade;
    public bool damage;
    public bool damage_head_shoot;
    public bool effects;
    public bool levelup_cfg;
  }

  public TWeaponLevel() {
  }

  public int Level {
    get {
      return _level;
    }
    set {
      __isset.level = true;
      this._level = value;
    }
  }

  public int Grade {
    get {
      return _grade;
    }
    set {
      __isset.grade = true;
      this._grade = value;
    }
  }

  public int Damage {
    get {
      return _damage;
    }
    set {
      __isset.damage = true;
      this._damage = value;
    }
  }

  public int Damage_head_shoot {
    get {
      return _damage_head_shoot;
    }
    set {
      __isset.damage_head_shoot = true;
      this._damage_head_shoot = value;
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

  public TItemLevelUpConfig Levelup_cfg {
    get {
      return _levelup_cfg;
    }
    set {
      __isset.levelup_cfg = true;
      this._levelup_cfg = value;
    }
  }

  /// <summary>
  /// Read never clears these flags, so an object reused for a second Read keeps any fields from the
  /// first that the second input lacks.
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
          if (field.Type == TType.I32) {
            Level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Grade = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Each of the four int fields accepts only I32. A damage sent as I64, for example, is
        // skipped, and Damage keeps its old value.
        case 3:
          if (field.Type == TType.I32) {
            Damage = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Damage_head_shoot = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.List) {
            {
              // A new list is made on each read, sized by the header count. A count of 0 yields an
              // empty but set Effects, which Write will send back as an empty list.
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
        case 6:
          if (field.Type == TType.Struct) {
            // The config is built new before its own Read fills it, so any earlier config object
            // is dropped rather than merged into.
            Levelup_cfg = new TItemLevelUpConfig();
            Levelup_cfg.Read(iprot);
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
    TStruct struc = new TStruct("TWeaponLevel");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Ints are gated by flag only, so a set Level of 0 is written; only unset ones are omitted.
    if (__isset.level) {
      field.Name = "level";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Level);
      oprot.WriteFieldEnd();
    }
    if (__isset.grade) {
      field.Name = "grade";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Grade);
      oprot.WriteFieldEnd();
    }
    if (__isset.damage) {
      field.Name = "damage";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Damage);
      oprot.WriteFieldEnd();
    }
    if (__isset.damage_head_shoot) {
      field.Name = "damage_head_shoot";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Damage_head_shoot);
      oprot.WriteFieldEnd();
    }
    if (Effects != null && __isset.effects) {
      field.Name = "effects";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        // The header's count is taken from Effects.Count before the loop, so the list must hold
        // exactly that many non-null entries while writing.
        oprot.WriteListBegin(new TList(TType.Struct, Effects.Count));
        foreach (TItemEffect _iter4 in Effects)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Levelup_cfg != null && __isset.levelup_cfg) {
      field.Name = "levelup_cfg";
      field.Type = TType.Struct;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      Levelup_cfg.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
