/*
 * Describes one level entry made of two integers and two nested structs, an effect and a level-up
 * configuration, and serialises it through a Thrift protocol. Instances are created and read one
 * at a time by the list loop in TIndianItem, and each nested struct is in turn read and written by
 * its own class. A setter raises the matching __isset flag, and Write emits only flagged fields;
 * the two nested fields must also be non-null.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TIndianItemLevel : TBase
{
  private int _level;
  private int _grade;
  private TItemEffect _effect;
  private TItemLevelUpConfig _levelup_cfg;

  /// <summary>
  /// A flag stays true even if its property is later set to null, which is why Write also checks
  /// the reference.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool level;
    public bool grade;
    public bool effect;
    public bool levelup_cfg;
  }

  public TIndianItemLevel() {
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

  public TItemEffect Effect {
    get {
      return _effect;
    }
    set {
      __isset.effect = true;
      this._effect = value;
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

  public Isset __isset;

  /// <summary>
  /// Reads until Stop, skipping unknown IDs and mismatched types. Each nested struct is fully
  /// consumed by its own Read before this loop resumes with ReadFieldEnd.
  /// </summary>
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
        case 3:
          if (field.Type == TType.Struct) {
            Effect = new TItemEffect();
            Effect.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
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

  /// <summary>
  /// Fields go out in the order of IDs 1 to 4. Nothing here checks that Level or Grade were set, so
  /// an empty instance writes only the struct frame and Stop.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TIndianItemLevel");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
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
    if (Effect != null && __isset.effect) {
      field.Name = "effect";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      Effect.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Levelup_cfg != null && __isset.levelup_cfg) {
      field.Name = "levelup_cfg";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      Levelup_cfg.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
