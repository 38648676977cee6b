/*
 * Models a player record of thirty-two wire fields and converts it to and from a Thrift protocol.
 * The fields range from identifiers and counters to several doubles, a byte array and three nested
 * structs. Every setter raises its flag in __isset. Read dispatches each incoming field by ID and
 * wire type to those setters, and Write emits flagged fields in ID order 1 through 32, skipping
 * null references. Four read-only properties derive rank figures from the nested TMissionRankInfo
 * and fall back to defaults when it is absent. Nested structs are created during Read and handle
 * the same protocol through their own Read and Write.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TPlayer : TBase
{
  private long _id;
  private string _name;
  private int _level;
  private int _bounty;
  private int _money;
  private int _wampum;
  private int _energy;
  private int _max_energy;
  /// <summary>
  /// Bool fields travel as Thrift Bool; like every value field they are written whenever flagged,
  /// so false is sent explicitly once it has been set.
  /// </summary>
  private bool _is_female;
  /// <summary>
  /// Kept as a byte array and carried as Thrift binary, with its content not interpreted here.
  /// </summary>
  private byte[] _dressing;
  /// <summary>
  /// Stored as the PLAYER_STATE enum but carried on the wire as a 32-bit integer under field 11.
  /// </summary>
  private PLAYER_STATE _state;
  private TPlayerGangBrief _gang_info;
  private bool _xp_booster;
  private int _collected_level_bounty;
  private int _level_bounty;
  /// <summary>
  /// Several values, such as this one and the in-duel, away and countdown fields, are doubles
  /// carried as Thrift Double, and no unit is imposed here.
  /// </summary>
  private double _money_in_safe_expire_time;
  private TMissionRankInfo _mission_rank_info;
  private int _hn_id;
  private string _openudid;
  private bool _is_blocked;
  private int _trophy_points;
  private int _version;
  private double _in_duel_start_time;
  private double _away_start_time;
  private string _opp_name_in_duel;
  private int _life;
  private double _dodge_ratio;
  private int _win_count;
  private int _lose_count;
  private TPlayerItem _current_weapon;
  private TBadgeInfo _badge_info;
  /// <summary>
  /// Field 32 is the highest ID, and both Read and Write end their known cases with it.
  /// </summary>
  private double _energy_count_down;

  /// <summary>
  /// There is one flag per wire field, in the same order as the fields above, and a flag becomes
  /// true once its setter has run, whether called by a caller or by Read.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool id;
    public bool name;
    public bool level;
    public bool bounty;
    public bool money;
    public bool wampum;
    public bool energy;
    public bool max_energy;
    public bool is_female;
    public bool dressing;
    public bool state;
    public bool gang_info;
    public bool xp_booster;
    public bool collected_level_bounty;
    public bool level_bounty;
    public bool money_in_safe_expire_time;
    public bool mission_rank_info;
    public bool hn_id;
    public bool openudid;
    public bool is_blocked;
    public bool trophy_points;
    public bool version;
    public bool in_duel_start_time;
    public bool away_start_time;
    public bool opp_name_in_duel;
    public bool life;
    public bool dodge_ratio;
    public bool win_count;
    public bool lose_count;
    public bool current_weapon;
    public bool badge_info;
    public bool energy_count_down;
  }

  /// <summary>
  /// Leaves every field at its default and every __isset flag false, so a Write straight after
  /// construction emits just an empty struct.
  /// </summary>
  public TPlayer() {
  }

  /// <summary>
  /// Derived, read-only and not serialized, this returns Mission_rank_info.Rank_level, or 0 when no
  /// rank info is held. For example, on a fresh instance read from input without field 17,
  /// RankLevel is 0.
  /// </summary>
  public int RankLevel {
    get {
      return _mission_rank_info == null ? 0 : _mission_rank_info.Rank_level;
    }
  }

  /// <summary>
  /// Unlike the numeric rank properties, this falls back to null rather than an empty string, so
  /// callers must handle null.
  /// </summary>
  public string RankTitle {
    get {
      return _mission_rank_info == null ? null : _mission_rank_info.Rank_title;
    }
  }

  /// <summary>
  /// Reads through to the nested object on every call, so replacing Mission_rank_info changes the
  /// result at once.
  /// </summary>
  public int CurrentRankPoints {
    get {
      return _mission_rank_info == null ? 0 : _mission_rank_info.Current_points;
    }
  }

  /// <summary>
  /// With no rank info, both CurrentRankPoints and MaxRankPoints are 0, so a caller dividing one by
  /// the other must guard against zero.
  /// </summary>
  public int MaxRankPoints {
    get {
      return _mission_rank_info == null ? 0 : _mission_rank_info.Max_points;
    }
  }

  /// <summary>
  /// Field 1 is sent as a 64-bit integer, and the setter marks it for Write even when the value is
  /// 0.
  /// </summary>
  public long Id {
    get {
      return _id;
    }
    set {
      __isset.id = true;
      this._id = value;
    }
  }

  /// <summary>
  /// Setting null marks the flag, but Write still leaves the field out because string fields also
  /// need a non-null value.
  /// </summary>
  public string Name {
    get {
      return _name;
    }
    set {
      __isset.name = true;
      this._name = value;
    }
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

  public int Bounty {
    get {
      return _bounty;
    }
    set {
      __isset.bounty = true;
      this._bounty = value;
    }
  }

  /// <summary>
  /// Money and Wampum are plain 32-bit integers; the setter accepts negative values and Write sends
  /// them unchanged.
  /// </summary>
  public int Money {
    get {
      return _money;
    }
    set {
      __isset.money = true;
      this._money = value;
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

  public int Energy {
    get {
      return _energy;
    }
    set {
      __isset.energy = true;
      this._energy = value;
    }
  }

  /// <summary>
  /// No relation to Energy is enforced, and the two are independent 32-bit fields.
  /// </summary>
  public int Max_energy {
    get {
      return _max_energy;
    }
    set {
      __isset.max_energy = true;
      this._max_energy = value;
    }
  }

  public bool Is_female {
    get {
      return _is_female;
    }
    set {
      __isset.is_female = true;
      this._is_female = value;
    }
  }

  /// <summary>
  /// The setter stores the given array without copying it, so the caller and this object share it.
  /// </summary>
  public byte[] Dressing {
    get {
      return _dressing;
    }
    set {
      __isset.dressing = true;
      this._dressing = value;
    }
  }

  public PLAYER_STATE State {
    get {
      return _state;
    }
    set {
      __isset.state = true;
      this._state = value;
    }
  }

  public TPlayerGangBrief Gang_info {
    get {
      return _gang_info;
    }
    set {
      __isset.gang_info = true;
      this._gang_info = value;
    }
  }

  public bool Xp_booster {
    get {
      return _xp_booster;
    }
    set {
      __isset.xp_booster = true;
      this._xp_booster = value;
    }
  }

  public int Collected_level_bounty {
    get {
      return _collected_level_bounty;
    }
    set {
      __isset.collected_level_bounty = true;
      this._collected_level_bounty = value;
    }
  }

  public int Level_bounty {
    get {
      return _level_bounty;
    }
    set {
      __isset.level_bounty = true;
      this._level_bounty = value;
    }
  }

  public double Money_in_safe_expire_time {
    get {
      return _money_in_safe_expire_time;
    }
    set {
      __isset.money_in_safe_expire_time = true;
      this._money_in_safe_expire_time = value;
    }
  }

  /// <summary>
  /// Setting this replaces the source of RankLevel, RankTitle, CurrentRankPoints and MaxRankPoints,
  /// and setting null makes them return their defaults while the flag stays raised.
  /// </summary>
  public TMissionRankInfo Mission_rank_info {
    get {
      return _mission_rank_info;
    }
    set {
      __isset.mission_rank_info = true;
      this._mission_rank_info = value;
    }
  }

  public int Hn_id {
    get {
      return _hn_id;
    }
    set {
      __isset.hn_id = true;
      this._hn_id = value;
    }
  }

  public string Openudid {
    get {
      return _openudid;
    }
    set {
      __isset.openudid = true;
      this._openudid = value;
    }
  }

  public bool Is_blocked {
    get {
      return _is_blocked;
    }
    set {
      __isset.is_blocked = true;
      this._is_blocked = value;
    }
  }

  public int Trophy_points {
    get {
      return _trophy_points;
    }
    set {
      __isset.trophy_points = true;
      this._trophy_points = value;
    }
  }

  /// <summary>
  /// This is an ordinary field 22 like the others, and nothing in Read or Write consults it to
  /// change the format.
  /// </summary>
  public int Version {
    get {
      return _version;
    }
    set {
      __isset.version = true;
      this._version = value;
    }
  }

  public double In_duel_start_time {
    get {
      return _in_duel_start_time;
    }
    set {
      __isset.in_duel_start_time = true;
      this._in_duel_start_time = value;
    }
  }

  public double Away_start_time {
    get {
      return _away_start_time;
    }
    set {
      __isset.away_start_time = true;
      this._away_start_time = value;
    }
  }

  public string Opp_name_in_duel {
    get {
      return _opp_name_in_duel;
    }
    set {
      __isset.opp_name_in_duel = true;
      this._opp_name_in_duel = value;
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

  /// <summary>
  /// Stored and sent as given, with no range check made here.
  /// </summary>
  public double Dodge_ratio {
    get {
      return _dodge_ratio;
    }
    set {
      __isset.dodge_ratio = true;
      this._dodge_ratio = value;
    }
  }

  /// <summary>
  /// Win_count and Lose_count are separate 32-bit counters, with no check that they stay
  /// non-negative.
  /// </summary>
  public int Win_count {
    get {
      return _win_count;
    }
    set {
      __isset.win_count = true;
      this._win_count = value;
    }
  }

  public int Lose_count {
    get {
      return _lose_count;
    }
    set {
      __isset.lose_count = true;
      this._lose_count = value;
    }
  }

  public TPlayerItem Current_weapon {
    get {
      return _current_weapon;
    }
    set {
      __isset.current_weapon = true;
      this._current_weapon = value;
    }
  }

  public TBadgeInfo Badge_info {
    get {
      return _badge_info;
    }
    set {
      __isset.badge_info = true;
      this._badge_info = value;
    }
  }

  public double Energy_count_down {
    get {
      return _energy_count_down;
    }
    set {
      __isset.energy_count_down = true;
      this._energy_count_down = value;
    }
  }

  /// <summary>
  /// Public, so callers can test which fields arrived in Read or clear a flag to keep a field out
  /// of Write.
  /// </summary>
  public Isset __isset;

  public void Read (TProtocol iprot)
  {
    TField field;
    // Read never resets values or flags, so fields missing from the input keep whatever this
    // instance held before.
    iprot.ReadStructBegin();
    while (true)
    {
      // Each pass reads one field header, and the loop runs until a header of type Stop, so the
      // order of fields on the wire does not matter.
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      // Each case accepts the field only when its wire type matches the declared one; on a
      // mismatch the field is skipped and the property keeps its old value and flag.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I64) {
            Id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // Strings are read as UTF8 and decoded by ReadString into a .NET string.
          if (field.Type == TType.UTF8) {
            Name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Bounty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            Energy = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I32) {
            Max_energy = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.Bool) {
            Is_female = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.String) {
            Dressing = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.I32) {
            // The integer is cast without a range check, so State can hold a value that no
            // PLAYER_STATE member names.
            State = (PLAYER_STATE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.Struct) {
            // A new TPlayerGangBrief is built before reading, so a Gang_info object held elsewhere
            // is not modified, and the nested Read consumes the whole substruct up to its own stop
            // marker.
            Gang_info = new TPlayerGangBrief();
            Gang_info.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.Bool) {
            Xp_booster = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.I32) {
            Collected_level_bounty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.I32) {
            Level_bounty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.Double) {
            Money_in_safe_expire_time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.Struct) {
            // Assigning through the property raises mission_rank_info before the nested Read runs,
            // so the flag is set even if the nested read throws.
            Mission_rank_info = new TMissionRankInfo();
            Mission_rank_info.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.I32) {
            Hn_id = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 19:
          if (field.Type == TType.UTF8) {
            Openudid = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 20:
          if (field.Type == TType.Bool) {
            Is_blocked = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 21:
          if (field.Type == TType.I32) {
            Trophy_points = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 22:
          if (field.Type == TType.I32) {
            Version = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 23:
          // Doubles are accepted only with the Double wire type, so an integer sent for field 23
          // is skipped, not converted.
          if (field.Type == TType.Double) {
            In_duel_start_time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 24:
          if (field.Type == TType.Double) {
            Away_start_time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 25:
          if (field.Type == TType.UTF8) {
            Opp_name_in_duel = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 26:
          // Life is read as a plain 32-bit integer with no bounds applied.
          if (field.Type == TType.I32) {
            Life = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 27:
          if (field.Type == TType.Double) {
            Dodge_ratio = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 28:
          if (field.Type == TType.I32) {
            Win_count = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 29:
          if (field.Type == TType.I32) {
            Lose_count = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 30:
          if (field.Type == TType.Struct) {
            // Current_weapon, and Badge_info below it, follow the same create-then-read pattern as
            // Gang_info.
            Current_weapon = new TPlayerItem();
            Current_weapon.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 31:
          if (field.Type == TType.Struct) {
            Badge_info = new TBadgeInfo();
            Badge_info.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 32:
          if (field.Type == TType.Double) {
            Energy_count_down = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // IDs outside 1 to 32 are skipped by type, so input carrying extra fields still parses.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // ReadFieldEnd closes each field whether it was stored or skipped, which keeps the protocol
      // in step.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Fields are written in ascending ID order, and each block sets the shared TField's Name, Type
  /// and ID, then writes the header, the value and the field end.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TPlayer");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Value-type fields need only their flag, so a flagged 0 or false is still written.
    if (__isset.id) {
      field.Name = "id";
      field.Type = TType.I64;
      // Read matches fields by ID alone and never looks at the name.
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Id);
      oprot.WriteFieldEnd();
    }
    // Reference fields need both the flag and a non-null value, so a property set to null is left
    // out rather than causing a failure.
    if (Name != null && __isset.name) {
      field.Name = "name";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
    }
    if (__isset.level) {
      field.Name = "level";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Level);
      oprot.WriteFieldEnd();
    }
    if (__isset.bounty) {
      field.Name = "bounty";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Bounty);
      oprot.WriteFieldEnd();
    }
    if (__isset.money) {
      field.Name = "money";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Money);
      oprot.WriteFieldEnd();
    }
    if (__isset.wampum) {
      field.Name = "wampum";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wampum);
      oprot.WriteFieldEnd();
    }
    if (__isset.energy) {
      field.Name = "energy";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Energy);
      oprot.WriteFieldEnd();
    }
    if (__isset.max_energy) {
      field.Name = "max_energy";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Max_energy);
      oprot.WriteFieldEnd();
    }
    if (__isset.is_female) {
      field.Name = "is_female";
      field.Type = TType.Bool;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_female);
      oprot.WriteFieldEnd();
    }
    // Dressing is sent as binary under the String wire type, the same tag Read checks for field
    // 10.
    if (Dressing != null && __isset.dressing) {
      field.Name = "dressing";
      field.Type = TType.String;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Dressing);
      oprot.WriteFieldEnd();
    }
    if (__isset.state) {
      field.Name = "state";
      field.Type = TType.I32;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      // The enum goes out as its underlying int, which matches the I32 cast in Read.
      oprot.WriteI32((int)State);
      oprot.WriteFieldEnd();
    }
    if (Gang_info != null && __isset.gang_info) {
      field.Name = "gang_info";
      field.Type = TType.Struct;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      // The nested struct writes its own struct begin, fields and stop marker between this field's
      // begin and end.
      Gang_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.xp_booster) {
      field.Name = "xp_booster";
      field.Type = TType.Bool;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Xp_booster);
      oprot.WriteFieldEnd();
    }
    if (__isset.collected_level_bounty) {
      field.Name = "collected_level_bounty";
      field.Type = TType.I32;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Collected_level_bounty);
      oprot.WriteFieldEnd();
    }
    if (__isset.level_bounty) {
      field.Name = "level_bounty";
      field.Type = TType.I32;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Level_bounty);
      oprot.WriteFieldEnd();
    }
    if (__isset.money_in_safe_expire_time) {
      field.Name = "money_in_safe_expire_time";
      field.Type = TType.Double;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Money_in_safe_expire_time);
      oprot.WriteFieldEnd();
    }
    // Only the nested rank info is written, because the four derived rank properties have no wire
    // fields of their own.
    if (Mission_rank_info != null && __isset.mission_rank_info) {
      field.Name = "mission_rank_info";
      field.Type = TType.Struct;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      Mission_rank_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.hn_id) {
      field.Name = "hn_id";
      field.Type = TType.I32;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Hn_id);
      oprot.WriteFieldEnd();
    }
    // Openudid follows the same null-and-flag rule as Name.
    if (Openudid != null && __isset.openudid) {
      field.Name = "openudid";
      field.Type = TType.UTF8;
      field.ID = 19;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Openudid);
      oprot.WriteFieldEnd();
    }
    if (__isset.is_blocked) {
      field.Name = "is_blocked";
      field.Type = TType.Bool;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_blocked);
      oprot.WriteFieldEnd();
    }
    if (__isset.trophy_points) {
      field.Name = "trophy_points";
      field.Type = TType.I32;
      field.ID = 21;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Trophy_points);
      oprot.WriteFieldEnd();
    }
    if (__isset.version) {
      field.Name = "version";
      field.Type = TType.I32;
      field.ID = 22;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Version);
      oprot.WriteFieldEnd();
    }
    // Double fields, like integer ones, are written whenever flagged, even when 0.
    if (__isset.in_duel_start_time) {
      field.Name = "in_duel_start_time";
      field.Type = TType.Double;
      field.ID = 23;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(In_duel_start_time);
      oprot.WriteFieldEnd();
    }
    if (__isset.away_start_time) {
      field.Name = "away_start_time";
      field.Type = TType.Double;
      field.ID = 24;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Away_start_time);
      oprot.WriteFieldEnd();
    }
    if (Opp_name_in_duel != null && __isset.opp_name_in_duel) {
      field.Name = "opp_name_in_duel";
      field.Type = TType.UTF8;
      field.ID = 25;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Opp_name_in_duel);
      oprot.WriteFieldEnd();
    }
    if (__isset.life) {
      field.Name = "life";
      field.Type = TType.I32;
      field.ID = 26;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Life);
      oprot.WriteFieldEnd();
    }
    if (__isset.dodge_ratio) {
      field.Name = "dodge_ratio";
      field.Type = TType.Double;
      field.ID = 27;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Dodge_ratio);
      oprot.WriteFieldEnd();
    }
    if (__isset.win_count) {
      field.Name = "win_count";
      field.Type = TType.I32;
      field.ID = 28;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Win_count);
      oprot.WriteFieldEnd();
    }
    if (__isset.lose_count) {
      field.Name = "lose_count";
      field.Type = TType.I32;
      field.ID = 29;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Lose_count);
      oprot.WriteFieldEnd();
    }
    // Current_weapon is written by TPlayerItem.Write, so that class decides how the weapon is
    // encoded.
    if (Current_weapon != null && __isset.current_weapon) {
      field.Name = "current_weapon";
      field.Type = TType.Struct;
      field.ID = 30;
      oprot.WriteFieldBegin(field);
      Current_weapon.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // Uses the same TBadgeInfo encoding as TLadderInfo field 5, but here under ID 31.
    if (Badge_info != null && __isset.badge_info) {
      field.Name = "badge_info";
      field.Type = TType.Struct;
      field.ID = 31;
      oprot.WriteFieldBegin(field);
      Badge_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.energy_count_down) {
      field.Name = "energy_count_down";
      field.Type = TType.Double;
      field.ID = 32;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Energy_count_down);
      oprot.WriteFieldEnd();
    }
    // The stop marker must come last, because Read on the receiving side loops until it sees a
    // field of type Stop.
    oprot.WriteFieldStop();
    // WriteStructEnd closes the struct opened with the TPlayer name at the start of Write.
    oprot.WriteStructEnd();
  }

}
