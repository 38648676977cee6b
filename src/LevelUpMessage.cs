/*
 * Defines a Thrift-serializable level-up record: two 16-bit figures (level and HP increase), four
 * 32-bit figures (money, wampum, collected bounty and current energy) and two raw byte arrays.
 * Every property setter also raises the matching flag in __isset, and Write emits only the fields
 * whose flag is raised, so a field never assigned is absent from the wire rather than sent as
 * zero. Read assigns through those same setters, so a decoded message re-encodes with exactly the
 * fields it arrived with. Field ids and wire types must stay in step between Read and Write,
 * because a peer reading a different type under the same id skips the value.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class LevelUpMessage : TBase
{
  private short _level;
  private short _hp_increase;
  private int _money_increase;
  private int _wampum_increase;
  private int _collected_bounty;
  private int _current_energy;
  private byte[] _equip_slugs;
  private byte[] _wear_slugs;

  /// <summary>
  /// Holds one presence flag per field; a new message starts with all flags false, and only the
  /// setters or direct writes to __isset change them.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool level;
    public bool hp_increase;
    public bool money_increase;
    public bool wampum_increase;
    public bool collected_bounty;
    public bool current_energy;
    public bool equip_slugs;
    public bool wear_slugs;
  }

  /// <summary>
  /// Leaves every flag false, so writing a freshly built message produces only the struct framing
  /// and the stop marker.
  /// </summary>
  public LevelUpMessage() {
  }

  public short Level {
    get {
      return _level;
    }
    set {
      // Assigning any value, zero included, marks the field present; for example Level = 0 is
      // still written as field 1 with value 0.
      __isset.level = true;
      this._level = value;
    }
  }

  public short Hp_increase {
    get {
      return _hp_increase;
    }
    set {
      __isset.hp_increase = true;
      this._hp_increase = value;
    }
  }

  public int Money_increase {
    get {
      return _money_increase;
    }
    set {
      __isset.money_increase = true;
      this._money_increase = value;
    }
  }

  public int Wampum_increase {
    get {
      return _wampum_increase;
    }
    set {
      __isset.wampum_increase = true;
      this._wampum_increase = value;
    }
  }

  public int Collected_bounty {
    get {
      return _collected_bounty;
    }
    set {
      __isset.collected_bounty = true;
      this._collected_bounty = value;
    }
  }

  public int Current_energy {
    get {
      return _current_energy;
    }
    set {
      __isset.current_energy = true;
      this._current_energy = value;
    }
  }

  public byte[] Equip_slugs {
    get {
      return _equip_slugs;
    }
    set {
      __isset.equip_slugs = true;
      this._equip_slugs = value;
    }
  }

  public byte[] Wear_slugs {
    get {
      return _wear_slugs;
    }
    set {
      __isset.wear_slugs = true;
      this._wear_slugs = value;
    }
  }

  /// <summary>
  /// Public so callers can inspect which fields a decoded message carried, or lower a flag to leave
  /// that field out of Write without touching its value.
  /// </summary>
  public Isset __isset;

  /// <summary>
  /// Consumes fields until the stop marker; fields may arrive in any order and any may be missing,
  /// in which case its property keeps its default and its flag stays false.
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
      // A known id is accepted only with its expected wire type; on a mismatch the value is
      // skipped, so the property and its flag stay untouched.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I16) {
            Level = iprot.ReadI16();
          } else { 
            // Skipping consumes the whole value of the unexpected type, which keeps the stream
            // positioned at the next field header.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I16) {
            Hp_increase = iprot.ReadI16();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Money_increase = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Wampum_increase = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Collected_bounty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Current_energy = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.String) {
            Equip_slugs = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.String) {
            Wear_slugs = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Ids outside 1–8 are skipped, so messages carrying extra fields still decode.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Runs for every field, including skipped ones, so each ReadFieldBegin is always paired with
      // a ReadFieldEnd.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes the set fields in ascending id order, 1 through 8.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("LevelUpMessage");
    oprot.WriteStructBegin(struc);
    // One TField instance is reused for every field; its name, type and id are all overwritten
    // before each WriteFieldBegin.
    TField field = new TField();
    if (__isset.level) {
      field.Name = "level";
      field.Type = TType.I16;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI16(Level);
      oprot.WriteFieldEnd();
    }
    if (__isset.hp_increase) {
      field.Name = "hp_increase";
      field.Type = TType.I16;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI16(Hp_increase);
      oprot.WriteFieldEnd();
    }
    if (__isset.money_increase) {
      field.Name = "money_increase";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Money_increase);
      oprot.WriteFieldEnd();
    }
    if (__isset.wampum_increase) {
      field.Name = "wampum_increase";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wampum_increase);
      oprot.WriteFieldEnd();
    }
    if (__isset.collected_bounty) {
      field.Name = "collected_bounty";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Collected_bounty);
      oprot.WriteFieldEnd();
    }
    if (__isset.current_energy) {
      field.Name = "current_energy";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Current_energy);
      oprot.WriteFieldEnd();
    }
    // The byte arrays need both a raised flag and a non-null reference; assigning null raises the
    // flag, yet the field is still left out.
    if (Equip_slugs != null && __isset.equip_slugs) {
      field.Name = "equip_slugs";
      field.Type = TType.String;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Equip_slugs);
      oprot.WriteFieldEnd();
    }
    if (Wear_slugs != null && __isset.wear_slugs) {
      field.Name = "wear_slugs";
      field.Type = TType.String;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Wear_slugs);
      oprot.WriteFieldEnd();
    }
    // The stop marker is what ends the Read loop on the receiving side, so it must follow the last
    // field.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
