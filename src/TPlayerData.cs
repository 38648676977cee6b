/*
 * Carries a player record (ID, hit point values, protection, movement, dodge, a state code,
 * stand-state duration bounds, two equipped items and a list of active effects) and moves it
 * across a Thrift protocol. Every setter flags its field in __isset. Read fills fields through
 * those setters as they arrive, and Write emits the flagged ones in ID order from 1 to 13. Nested
 * items and effects serialize themselves through their own Read and Write, so this type only
 * frames them. The reference-typed fields (the two items and the buff list) are written only when
 * both flagged and non-null.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class TPlayerData : TBase
{
  /// <summary>
  /// Value-type fields default to 0 until assigned. Their __isset flag, not the value, tells Write
  /// whether to send them.
  /// </summary>
  private long _player_id;
  private int _hp;
  private int _max_hp;
  private int _base_hp;
  private double _protection;
  private double _mv;
  private double _dodge_ratio;
  private int _state;
  private double _stand_state_duration_min;
  private double _stand_state_duration_max;
  private TPlayerItem _duel_weapon_item;
  private TPlayerItem _duel_secondary_item;
  /// <summary>
  /// Holds null until assigned or read. Read replaces it with a new list rather than appending to
  /// an existing one.
  /// </summary>
  private List<TItemEffect> _buffs;

  [Serializable]
  public struct Isset {
    public bool player_id;
    public bool hp;
    public bool max_hp;
    public bool base_hp;
    public bool protection;
    public bool mv;
    public bool dodge_ratio;
    public bool state;
    public bool stand_state_duration_min;
    public bool stand_state_duration_max;
    public bool duel_weapon_item;
    public bool duel_secondary_item;
    public bool buffs;
  }

  public TPlayerData() {
  }

  public long Player_id {
    get {
      return _player_id;
    }
    set {
      __isset.player_id = true;
      this._player_id = value;
    }
  }

  /// <summary>
  /// Hp, Max_hp and Base_hp are independent values. No setter clamps Hp to Max_hp or checks any
  /// range.
  /// </summary>
  public int Hp {
    get {
      return _hp;
    }
    set {
      __isset.hp = true;
      this._hp = value;
    }
  }

  public int Max_hp {
    get {
      return _max_hp;
    }
    set {
      __isset.max_hp = true;
      this._max_hp = value;
    }
  }

  public int Base_hp {
    get {
      return _base_hp;
    }
    set {
      __isset.base_hp = true;
      this._base_hp = value;
    }
  }

  public double Protection {
    get {
      return _protection;
    }
    set {
      __isset.protection = true;
      this._protection = value;
    }
  }

  public double Mv {
    get {
      return _mv;
    }
    set {
      __isset.mv = true;
      this._mv = value;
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

  public int State {
    get {
      return _state;
    }
    set {
      __isset.state = true;
      this._state = value;
    }
  }

  /// <summary>
  /// The two duration bounds are stored separately, with no check that the minimum does not exceed
  /// the maximum.
  /// </summary>
  public double Stand_state_duration_min {
    get {
      return _stand_state_duration_min;
    }
    set {
      __isset.stand_state_duration_min = true;
      this._stand_state_duration_min = value;
    }
  }

  public double Stand_state_duration_max {
    get {
      return _stand_state_duration_max;
    }
    set {
      __isset.stand_state_duration_max = true;
      this._stand_state_duration_max = value;
    }
  }

  public TPlayerItem Duel_weapon_item {
    get {
      return _duel_weapon_item;
    }
    set {
      __isset.duel_weapon_item = true;
      this._duel_weapon_item = value;
    }
  }

  public TPlayerItem Duel_secondary_item {
    get {
      return _duel_secondary_item;
    }
    set {
      __isset.duel_secondary_item = true;
      this._duel_secondary_item = value;
    }
  }

  /// <summary>
  /// The getter hands out the stored list itself, so adding to it does not raise the flag. Only
  /// assigning the property does.
  /// </summary>
  public List<TItemEffect> Buffs {
    get {
      return _buffs;
    }
    set {
      __isset.buffs = true;
      this._buffs = value;
    }
  }

  /// <summary>
  /// Public and mutable: clearing a flag here drops that field from the next Write without touching
  /// its value.
  /// </summary>
  public Isset __isset;

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    // Reads until the Stop marker. IDs outside 1..13 are skipped whole, so a stream carrying extra
    // fields still decodes. Fields not present keep their prior values and flags.
    while (true)
    {
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        // Each case accepts its ID only with the expected wire type. For example, ID 3 sent as I64
        // is skipped and Max_hp stays unflagged.
        case 1:
          if (field.Type == TType.I64) {
            Player_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Hp = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Max_hp = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Base_hp = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Double) {
            Protection = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Double) {
            Mv = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Double) {
            Dodge_ratio = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I32) {
            State = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.Double) {
            Stand_state_duration_min = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Double) {
            Stand_state_duration_max = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Each struct-typed item is read into a newly created TPlayerItem, so any earlier
        // reference is dropped rather than updated in place.
        case 11:
          if (field.Type == TType.Struct) {
            Duel_weapon_item = new TPlayerItem();
            Duel_weapon_item.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.Struct) {
            Duel_secondary_item = new TPlayerItem();
            Duel_secondary_item.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          // The list header gives the element count, and that many TItemEffect structs are read in
          // order. A count of 0 still yields an empty, flagged list, which Write then sends as an
          // empty list.
          if (field.Type == TType.List) {
            {
              Buffs = new List<TItemEffect>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TItemEffect _elem3;
                _elem3 = new TItemEffect();
                _elem3.Read(iprot);
                Buffs.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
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
    TStruct struc = new TStruct("TPlayerData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Scalar fields are gated only by their flags, so a flagged 0 or 0.0 is sent explicitly while
    // an unflagged one is omitted.
    if (__isset.player_id) {
      field.Name = "player_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Player_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.hp) {
      field.Name = "hp";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Hp);
      oprot.WriteFieldEnd();
    }
    if (__isset.max_hp) {
      field.Name = "max_hp";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Max_hp);
      oprot.WriteFieldEnd();
    }
    if (__isset.base_hp) {
      field.Name = "base_hp";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Base_hp);
      oprot.WriteFieldEnd();
    }
    if (__isset.protection) {
      field.Name = "protection";
      field.Type = TType.Double;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Protection);
      oprot.WriteFieldEnd();
    }
    if (__isset.mv) {
      field.Name = "mv";
      field.Type = TType.Double;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Mv);
      oprot.WriteFieldEnd();
    }
    if (__isset.dodge_ratio) {
      field.Name = "dodge_ratio";
      field.Type = TType.Double;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Dodge_ratio);
      oprot.WriteFieldEnd();
    }
    if (__isset.state) {
      field.Name = "state";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(State);
      oprot.WriteFieldEnd();
    }
    if (__isset.stand_state_duration_min) {
      field.Name = "stand_state_duration_min";
      field.Type = TType.Double;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Stand_state_duration_min);
      oprot.WriteFieldEnd();
    }
    if (__isset.stand_state_duration_max) {
      field.Name = "stand_state_duration_max";
      field.Type = TType.Double;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Stand_state_duration_max);
      oprot.WriteFieldEnd();
    }
    // A flagged but null item is left out entirely instead of being written as an empty struct.
    if (Duel_weapon_item != null && __isset.duel_weapon_item) {
      field.Name = "duel_weapon_item";
      field.Type = TType.Struct;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      Duel_weapon_item.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Duel_secondary_item != null && __isset.duel_secondary_item) {
      field.Name = "duel_secondary_item";
      field.Type = TType.Struct;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      Duel_secondary_item.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Buffs != null && __isset.buffs) {
      field.Name = "buffs";
      field.Type = TType.List;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      {
        // Buffs.Count is taken for the header before the loop, so the declared count matches the
        // elements written as long as the list is not changed during Write.
        oprot.WriteListBegin(new TList(TType.Struct, Buffs.Count));
        foreach (TItemEffect _iter4 in Buffs)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // The stop marker ends the struct, and the reader's loop relies on it to exit.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
