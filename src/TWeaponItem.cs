/*
 * Holds one weapon's configuration as a record and copies it to and from a Thrift protocol stream.
 * Each property setter stores a value and raises a matching flag in the public __isset struct.
 * Write uses those flags to send only the fields that were assigned. Read loops over incoming
 * field headers and dispatches on the numeric ID. Any field with an unknown ID or an unexpected
 * wire type is skipped, so the stream stays aligned. ToString prints every value, whether or not
 * its flag is set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Serializable weapon record whose property setters, Read and Write all share one set of backing
/// fields plus the __isset flags, so that a value and its flag stay in step.
/// </summary>
[Serializable]
public class TWeaponItem : TBase
{

  /// <summary>
  /// Backing fields are read and written only through the properties inside this class, so every
  /// value stored here also has its flag raised in __isset.
  /// </summary>
  private TItemBase _base_info;
  /// <summary>
  /// Reference-typed fields such as this list stay null until they are assigned or read; Write
  /// checks both null and the flag before emitting them.
  /// </summary>
  private List<TItemEffect> _effects;
  private List<TWeaponLevel> _levels;
  private WEAPON_TYPE _weapon_type;
  private string _default_slug;
  private double _weight;
  private bool _is_auto_shoot;
  private double _shoot_interval;
  private int _bullet_count;
  private int _bullets_per_shoot;
  private int _pellets_per_bullet;
  private int _pellet_spread_radius;
  private double _bullet_reload_duration;
  private double _acc_radius_min;
  private double _acc_radius_max;
  private double _acc_drop_shoot;
  private double _acc_drop_hit;
  private double _acc_drop_move;
  private double _acc_inc_v;
  private double _turbulence;
  private TVector _recoil_throw_up_vector;
  private double _recoil_throw_up_duration;
  private double _recoil_throw_up_recover_duration;
  private double _recoil_viewport_shake;
  private double _recoil_viewport_shakeDuration;
  private bool _show_acc_circle;
  private double _acc_radius_interference_max;
  private double _acc_circle_alpha;
  private double _zoom_time_scale;
  private double _precision;

  /// <summary>
  /// The setter raises the flag even when the value is null, but Write also tests for null, so a
  /// null Base_info is never sent.
  /// </summary>
  public TItemBase Base_info
  {
    get
    {
      return _base_info;
    }
    set
    {
      // The flag is raised before the field is stored, so no exception path can leave the value
      // stored without its flag being set.
      __isset.base_info = true;
      this._base_info = value;
    }
  }

  /// <summary>
  /// The setter stores the caller's list reference, so adding to or removing from that list later
  /// changes what Write sends.
  /// </summary>
  public List<TItemEffect> Effects
  {
    get
    {
      return _effects;
    }
    set
    {
      __isset.effects = true;
      this._effects = value;
    }
  }

  /// <summary>
  /// Behaves like Effects: the list is held by reference, and Write emits it only when it is
  /// non-null and flagged.
  /// </summary>
  public List<TWeaponLevel> Levels
  {
    get
    {
      return _levels;
    }
    set
    {
      __isset.levels = true;
      this._levels = value;
    }
  }

  /// <summary>
  /// An unassigned enum reads back as its zero value, but Write sends the field only after the
  /// setter or Read has raised the flag.
  /// </summary>
  public WEAPON_TYPE Weapon_type
  {
    get
    {
      return _weapon_type;
    }
    set
    {
      __isset.weapon_type = true;
      this._weapon_type = value;
    }
  }

  /// <summary>
  /// Assigning null raises the flag, yet Write omits the field because it also checks Default_slug
  /// for null.
  /// </summary>
  public string Default_slug
  {
    get
    {
      return _default_slug;
    }
    set
    {
      __isset.default_slug = true;
      this._default_slug = value;
    }
  }

  /// <summary>
  /// For value-typed properties like this one, assigning the default 0.0 still marks the field as
  /// set, so Write will emit an explicit zero.
  /// </summary>
  public double Weight
  {
    get
    {
      return _weight;
    }
    set
    {
      __isset.weight = true;
      this._weight = value;
    }
  }

  /// <summary>
  /// An unset bool reads as false, but false is only sent when it was assigned; an unassigned field
  /// is absent from the output.
  /// </summary>
  public bool Is_auto_shoot
  {
    get
    {
      return _is_auto_shoot;
    }
    set
    {
      __isset.is_auto_shoot = true;
      this._is_auto_shoot = value;
    }
  }

  public double Shoot_interval
  {
    get
    {
      return _shoot_interval;
    }
    set
    {
      __isset.shoot_interval = true;
      this._shoot_interval = value;
    }
  }

  /// <summary>
  /// Every int property from here through Pellet_spread_radius is sent as a 32-bit integer, and
  /// Read accepts it only when the wire type is I32.
  /// </summary>
  public int Bullet_count
  {
    get
    {
      return _bullet_count;
    }
    set
    {
      __isset.bullet_count = true;
      this._bullet_count = value;
    }
  }

  public int Bullets_per_shoot
  {
    get
    {
      return _bullets_per_shoot;
    }
    set
    {
      __isset.bullets_per_shoot = true;
      this._bullets_per_shoot = value;
    }
  }

  public int Pellets_per_bullet
  {
    get
    {
      return _pellets_per_bullet;
    }
    set
    {
      __isset.pellets_per_bullet = true;
      this._pellets_per_bullet = value;
    }
  }

  public int Pellet_spread_radius
  {
    get
    {
      return _pellet_spread_radius;
    }
    set
    {
      __isset.pellet_spread_radius = true;
      this._pellet_spread_radius = value;
    }
  }

  public double Bullet_reload_duration
  {
    get
    {
      return _bullet_reload_duration;
    }
    set
    {
      __isset.bullet_reload_duration = true;
      this._bullet_reload_duration = value;
    }
  }

  public double Acc_radius_min
  {
    get
    {
      return _acc_radius_min;
    }
    set
    {
      __isset.acc_radius_min = true;
      this._acc_radius_min = value;
    }
  }

  public double Acc_radius_max
  {
    get
    {
      return _acc_radius_max;
    }
    set
    {
      __isset.acc_radius_max = true;
      this._acc_radius_max = value;
    }
  }

  public double Acc_drop_shoot
  {
    get
    {
      return _acc_drop_shoot;
    }
    set
    {
      __isset.acc_drop_shoot = true;
      this._acc_drop_shoot = value;
    }
  }

  public double Acc_drop_hit
  {
    get
    {
      return _acc_drop_hit;
    }
    set
    {
      __isset.acc_drop_hit = true;
      this._acc_drop_hit = value;
    }
  }

  public double Acc_drop_move
  {
    get
    {
      return _acc_drop_move;
    }
    set
    {
      __isset.acc_drop_move = true;
      this._acc_drop_move = value;
    }
  }

  public double Acc_inc_v
  {
    get
    {
      return _acc_inc_v;
    }
    set
    {
      __isset.acc_inc_v = true;
      this._acc_inc_v = value;
    }
  }

  public double Turbulence
  {
    get
    {
      return _turbulence;
    }
    set
    {
      __isset.turbulence = true;
      this._turbulence = value;
    }
  }

  /// <summary>
  /// A nested struct stored by reference; like Base_info, Write requires both a non-null value and
  /// a raised flag.
  /// </summary>
  public TVector Recoil_throw_up_vector
  {
    get
    {
      return _recoil_throw_up_vector;
    }
    set
    {
      __isset.recoil_throw_up_vector = true;
      this._recoil_throw_up_vector = value;
    }
  }

  public double Recoil_throw_up_duration
  {
    get
    {
      return _recoil_throw_up_duration;
    }
    set
    {
      __isset.recoil_throw_up_duration = true;
      this._recoil_throw_up_duration = value;
    }
  }

  public double Recoil_throw_up_recover_duration
  {
    get
    {
      return _recoil_throw_up_recover_duration;
    }
    set
    {
      __isset.recoil_throw_up_recover_duration = true;
      this._recoil_throw_up_recover_duration = value;
    }
  }

  public double Recoil_viewport_shake
  {
    get
    {
      return _recoil_viewport_shake;
    }
    set
    {
      __isset.recoil_viewport_shake = true;
      this._recoil_viewport_shake = value;
    }
  }

  /// <summary>
  /// The mixed casing of this property is mirrored in its flag name and in the field name Write
  /// sends.
  /// </summary>
  public double Recoil_viewport_shakeDuration
  {
    get
    {
      return _recoil_viewport_shakeDuration;
    }
    set
    {
      __isset.recoil_viewport_shakeDuration = true;
      this._recoil_viewport_shakeDuration = value;
    }
  }

  public bool Show_acc_circle
  {
    get
    {
      return _show_acc_circle;
    }
    set
    {
      __isset.show_acc_circle = true;
      this._show_acc_circle = value;
    }
  }

  public double Acc_radius_interference_max
  {
    get
    {
      return _acc_radius_interference_max;
    }
    set
    {
      __isset.acc_radius_interference_max = true;
      this._acc_radius_interference_max = value;
    }
  }

  public double Acc_circle_alpha
  {
    get
    {
      return _acc_circle_alpha;
    }
    set
    {
      __isset.acc_circle_alpha = true;
      this._acc_circle_alpha = value;
    }
  }

  public double Zoom_time_scale
  {
    get
    {
      return _zoom_time_scale;
    }
    set
    {
      __isset.zoom_time_scale = true;
      this._zoom_time_scale = value;
    }
  }

  public double Precision
  {
    get
    {
      return _precision;
    }
    set
    {
      __isset.precision = true;
      this._precision = value;
    }
  }


  /// <summary>
  /// A public field, so callers may clear a flag directly; Write will then omit that field even
  /// though its value is still stored.
  /// </summary>
  public Isset __isset;
  /// <summary>
  /// One flag per property, each named after its wire field name. On a new object every flag is
  /// false, because a struct's bools default to false.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool base_info;
    public bool effects;
    public bool levels;
    public bool weapon_type;
    public bool default_slug;
    public bool weight;
    public bool is_auto_shoot;
    public bool shoot_interval;
    public bool bullet_count;
    public bool bullets_per_shoot;
    public bool pellets_per_bullet;
    public bool pellet_spread_radius;
    public bool bullet_reload_duration;
    public bool acc_radius_min;
    public bool acc_radius_max;
    public bool acc_drop_shoot;
    public bool acc_drop_hit;
    public bool acc_drop_move;
    public bool acc_inc_v;
    public bool turbulence;
    public bool recoil_throw_up_vector;
    public bool recoil_throw_up_duration;
    public bool recoil_throw_up_recover_duration;
    public bool recoil_viewport_shake;
    public bool recoil_viewport_shakeDuration;
    public bool show_acc_circle;
    public bool acc_radius_interference_max;
    public bool acc_circle_alpha;
    public bool zoom_time_scale;
    public bool precision;
  }

  /// <summary>
  /// Leaves every value at its type default, with all flags false. A Write straight after
  /// construction therefore emits only the struct header and the stop marker.
  /// </summary>
  public TWeaponItem() {
  }

  /// <summary>
  /// Read does not clear any values or flags first. Reading into an object that was already used
  /// keeps old values for any field the stream lacks. When an ID appears twice, the later
  /// occurrence wins.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    // Opens the struct for reading; it is paired with ReadStructEnd after the loop.
    iprot.ReadStructBegin();
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      // The stop marker ends the field list, and it is the only way out of the loop. Write puts
      // this marker at the end through WriteFieldStop.
      if (field.Type == TType.Stop) { 
        break;
      }
      // Fields are matched by numeric ID only; any field name carried by the protocol is not
      // consulted.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.Struct) {
            // A fresh TItemBase replaces any earlier one, and it then reads its own nested fields
            // from the same stream.
            Base_info = new TItemBase();
            Base_info.Read(iprot);
          } else { 
            // On a wire-type mismatch the value is consumed and thrown away, so the property and
            // its flag keep whatever they held before.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // A new list replaces any previous one before its elements are read. A list header
              // with count 0 leaves Effects as an empty, non-null list with its flag set.
              Effects = new List<TItemEffect>();
              TList _list6 = iprot.ReadListBegin();
              // The loop runs exactly the count given in the list header. The element type
              // recorded in that header is not checked against TItemEffect.
              for( int _i7 = 0; _i7 < _list6.Count; ++_i7)
              {
                TItemEffect _elem8 = new TItemEffect();
                _elem8 = new TItemEffect();
                // Each element reads its own nested struct fields before it is appended, which
                // keeps the wire order.
                _elem8.Read(iprot);
                Effects.Add(_elem8);
              }
              // Closes the list so the protocol is positioned at the next field header.
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              // Same pattern as Effects: any previous Levels list is replaced, and one
              // TWeaponLevel is read per entry counted in the header.
              Levels = new List<TWeaponLevel>();
              TList _list9 = iprot.ReadListBegin();
              for( int _i10 = 0; _i10 < _list9.Count; ++_i10)
              {
                TWeaponLevel _elem11 = new TWeaponLevel();
                _elem11 = new TWeaponLevel();
                _elem11.Read(iprot);
                Levels.Add(_elem11);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            // The cast accepts any 32-bit value, so a number with no named WEAPON_TYPE member is
            // stored as it is.
            Weapon_type = (WEAPON_TYPE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // ID 5 has no case and falls through to the default skip; the same holds for every gap in
        // the ID sequence.
        case 6:
          if (field.Type == TType.UTF8) {
            // Reads the string value, which Write sends with WriteString.
            Default_slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          // Doubles are read only when the wire type is Double; an integer sent for Weight, for
          // example, is skipped rather than converted.
          if (field.Type == TType.Double) {
            Weight = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.Bool) {
            Is_auto_shoot = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.Double) {
            Shoot_interval = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 19:
          if (field.Type == TType.I32) {
            Bullet_count = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 20:
          if (field.Type == TType.I32) {
            Bullets_per_shoot = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 21:
          if (field.Type == TType.I32) {
            Pellets_per_bullet = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 22:
          if (field.Type == TType.I32) {
            Pellet_spread_radius = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 23:
          if (field.Type == TType.Double) {
            Bullet_reload_duration = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // The next group of IDs starts at 49, and IDs 24 to 48 reach the default branch.
        case 49:
          if (field.Type == TType.Double) {
            Acc_radius_min = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 50:
          if (field.Type == TType.Double) {
            Acc_radius_max = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 51:
          if (field.Type == TType.Double) {
            Acc_drop_shoot = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 52:
          if (field.Type == TType.Double) {
            Acc_drop_hit = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 53:
          if (field.Type == TType.Double) {
            Acc_drop_move = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 54:
          if (field.Type == TType.Double) {
            Acc_inc_v = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 55:
          if (field.Type == TType.Double) {
            Turbulence = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 56:
          // A nested struct, read the same way as Base_info: it is allocated fresh and then fills
          // itself from the stream.
          if (field.Type == TType.Struct) {
            Recoil_throw_up_vector = new TVector();
            Recoil_throw_up_vector.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 57:
          if (field.Type == TType.Double) {
            Recoil_throw_up_duration = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 58:
          if (field.Type == TType.Double) {
            Recoil_throw_up_recover_duration = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 59:
          if (field.Type == TType.Double) {
            Recoil_viewport_shake = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 60:
          if (field.Type == TType.Double) {
            Recoil_viewport_shakeDuration = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // IDs 61 to 68 have no case, and this bool is the next field handled.
        case 69:
          if (field.Type == TType.Bool) {
            Show_acc_circle = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 70:
          if (field.Type == TType.Double) {
            Acc_radius_interference_max = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 71:
          if (field.Type == TType.Double) {
            Acc_circle_alpha = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 72:
          if (field.Type == TType.Double) {
            Zoom_time_scale = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // ID 73 is not handled, and Precision uses ID 74.
        case 74:
          if (field.Type == TType.Double) {
            Precision = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are consumed by Skip, so the next ReadFieldBegin starts at a real field
        // header.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Runs after every field, whether it was handled or skipped, keeping each ReadFieldBegin
      // paired.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Fields are written in ascending ID order: 1, 2, 3, 4, 6, then 16 to 23, 49 to 60, 69 to 72 and
  /// 74. Each is written only if its flag is set, and reference types must also be non-null. A stop
  /// marker closes the struct.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TWeaponItem");
    oprot.WriteStructBegin(struc);
    // A single TField is reused, and each block overwrites Name, Type and ID before calling
    // WriteFieldBegin, so no stale values carry over.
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
        // The list header records Struct as the element type and the current Count. The list must
        // not change while it is being written, and each element must be non-null because Write is
        // called on it directly.
        oprot.WriteListBegin(new TList(TType.Struct, Effects.Count));
        foreach (TItemEffect _iter12 in Effects)
        {
          _iter12.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Levels != null && __isset.levels) {
      field.Name = "levels";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Levels.Count));
        foreach (TWeaponLevel _iter13 in Levels)
        {
          _iter13.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Value-typed fields have no null check; the flag alone decides whether they are sent.
    if (__isset.weapon_type) {
      field.Name = "weapon_type";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      // The enum goes out as its underlying int, which is the reverse of the cast in Read.
      oprot.WriteI32((int)Weapon_type);
      oprot.WriteFieldEnd();
    }
    // Reads back through the ID 6 case, which expects a UTF8 wire type.
    if (Default_slug != null && __isset.default_slug) {
      field.Name = "default_slug";
      field.Type = TType.UTF8;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Default_slug);
      oprot.WriteFieldEnd();
    }
    // A Weight explicitly set to 0.0 is written here, while an unset Weight produces no field at
    // all.
    if (__isset.weight) {
      field.Name = "weight";
      field.Type = TType.Double;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Weight);
      oprot.WriteFieldEnd();
    }
    if (__isset.is_auto_shoot) {
      field.Name = "is_auto_shoot";
      field.Type = TType.Bool;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_auto_shoot);
      oprot.WriteFieldEnd();
    }
    if (__isset.shoot_interval) {
      field.Name = "shoot_interval";
      field.Type = TType.Double;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Shoot_interval);
      oprot.WriteFieldEnd();
    }
    if (__isset.bullet_count) {
      field.Name = "bullet_count";
      field.Type = TType.I32;
      field.ID = 19;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Bullet_count);
      oprot.WriteFieldEnd();
    }
    if (__isset.bullets_per_shoot) {
      field.Name = "bullets_per_shoot";
      field.Type = TType.I32;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Bullets_per_shoot);
      oprot.WriteFieldEnd();
    }
    if (__isset.pellets_per_bullet) {
      field.Name = "pellets_per_bullet";
      field.Type = TType.I32;
      field.ID = 21;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Pellets_per_bullet);
      oprot.WriteFieldEnd();
    }
    if (__isset.pellet_spread_radius) {
      field.Name = "pellet_spread_radius";
      field.Type = TType.I32;
      field.ID = 22;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Pellet_spread_radius);
      oprot.WriteFieldEnd();
    }
    if (__isset.bullet_reload_duration) {
      field.Name = "bullet_reload_duration";
      field.Type = TType.Double;
      field.ID = 23;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Bullet_reload_duration);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_radius_min) {
      field.Name = "acc_radius_min";
      field.Type = TType.Double;
      field.ID = 49;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Acc_radius_min);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_radius_max) {
      field.Name = "acc_radius_max";
      field.Type = TType.Double;
      field.ID = 50;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Acc_radius_max);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_drop_shoot) {
      field.Name = "acc_drop_shoot";
      field.Type = TType.Double;
      field.ID = 51;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Acc_drop_shoot);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_drop_hit) {
      field.Name = "acc_drop_hit";
      field.Type = TType.Double;
      field.ID = 52;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Acc_drop_hit);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_drop_move) {
      field.Name = "acc_drop_move";
      field.Type = TType.Double;
      field.ID = 53;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Acc_drop_move);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_inc_v) {
      field.Name = "acc_inc_v";
      field.Type = TType.Double;
      field.ID = 54;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Acc_inc_v);
      oprot.WriteFieldEnd();
    }
    if (__isset.turbulence) {
      field.Name = "turbulence";
      field.Type = TType.Double;
      field.ID = 55;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Turbulence);
      oprot.WriteFieldEnd();
    }
    // Both conditions are needed: a null vector with its flag raised is left out instead of being
    // dereferenced.
    if (Recoil_throw_up_vector != null && __isset.recoil_throw_up_vector) {
      field.Name = "recoil_throw_up_vector";
      field.Type = TType.Struct;
      field.ID = 56;
      oprot.WriteFieldBegin(field);
      Recoil_throw_up_vector.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.recoil_throw_up_duration) {
      field.Name = "recoil_throw_up_duration";
      field.Type = TType.Double;
      field.ID = 57;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Recoil_throw_up_duration);
      oprot.WriteFieldEnd();
    }
    if (__isset.recoil_throw_up_recover_duration) {
      field.Name = "recoil_throw_up_recover_duration";
      field.Type = TType.Double;
      field.ID = 58;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Recoil_throw_up_recover_duration);
      oprot.WriteFieldEnd();
    }
    if (__isset.recoil_viewport_shake) {
      field.Name = "recoil_viewport_shake";
      field.Type = TType.Double;
      field.ID = 59;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Recoil_viewport_shake);
      oprot.WriteFieldEnd();
    }
    // The Name sent here keeps the property's mixed casing. Read ignores names and matches ID 60.
    if (__isset.recoil_viewport_shakeDuration) {
      field.Name = "recoil_viewport_shakeDuration";
      field.Type = TType.Double;
      field.ID = 60;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Recoil_viewport_shakeDuration);
      oprot.WriteFieldEnd();
    }
    if (__isset.show_acc_circle) {
      field.Name = "show_acc_circle";
      field.Type = TType.Bool;
      field.ID = 69;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Show_acc_circle);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_radius_interference_max) {
      field.Name = "acc_radius_interference_max";
      field.Type = TType.Double;
      field.ID = 70;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Acc_radius_interference_max);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_circle_alpha) {
      field.Name = "acc_circle_alpha";
      field.Type = TType.Double;
      field.ID = 71;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Acc_circle_alpha);
      oprot.WriteFieldEnd();
    }
    if (__isset.zoom_time_scale) {
      field.Name = "zoom_time_scale";
      field.Type = TType.Double;
      field.ID = 72;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Zoom_time_scale);
      oprot.WriteFieldEnd();
    }
    if (__isset.precision) {
      field.Name = "precision";
      field.Type = TType.Double;
      field.ID = 74;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Precision);
      oprot.WriteFieldEnd();
    }
    // The stop marker is what ends the reading loop on the other side; without it, Read would
    // treat the next bytes as a field header.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints every property regardless of its flag, so unset fields appear with their default
  /// values. The output matches neither wire format.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("TWeaponItem(");
    __sb.Append("Base_info: ");
    // A null nested struct prints as "<null>"; otherwise it uses that type's own ToString.
    __sb.Append( Base_info== null ? "<null>" : Base_info.ToString());
    __sb.Append(",Effects: ");
    // Append(object) uses List's ToString, which gives the type name rather than the elements. A
    // null list appends nothing.
    __sb.Append(Effects);
    __sb.Append(",Levels: ");
    __sb.Append(Levels);
    __sb.Append(",Weapon_type: ");
    // An enum value prints as its member name, or as a plain number when no member matches.
    __sb.Append(Weapon_type);
    __sb.Append(",Default_slug: ");
    // Appending a null string adds nothing, so an unset slug leaves the text after its label
    // empty.
    __sb.Append(Default_slug);
    __sb.Append(",Weight: ");
    // Doubles are formatted with the current culture, so the decimal separator can vary between
    // machines.
    __sb.Append(Weight);
    __sb.Append(",Is_auto_shoot: ");
    __sb.Append(Is_auto_shoot);
    __sb.Append(",Shoot_interval: ");
    __sb.Append(Shoot_interval);
    __sb.Append(",Bullet_count: ");
    __sb.Append(Bullet_count);
    __sb.Append(",Bullets_per_shoot: ");
    __sb.Append(Bullets_per_shoot);
    __sb.Append(",Pellets_per_bullet: ");
    __sb.Append(Pellets_per_bullet);
    __sb.Append(",Pellet_spread_radius: ");
    __sb.Append(Pellet_spread_radius);
    __sb.Append(",Bullet_reload_duration: ");
    __sb.Append(Bullet_reload_duration);
    __sb.Append(",Acc_radius_min: ");
    __sb.Append(Acc_radius_min);
    __sb.Append(",Acc_radius_max: ");
    __sb.Append(Acc_radius_max);
    __sb.Append(",Acc_drop_shoot: ");
    __sb.Append(Acc_drop_shoot);
    __sb.Append(",Acc_drop_hit: ");
    __sb.Append(Acc_drop_hit);
    __sb.Append(",Acc_drop_move: ");
    __sb.Append(Acc_drop_move);
    __sb.Append(",Acc_inc_v: ");
    __sb.Append(Acc_inc_v);
    __sb.Append(",Turbulence: ");
    __sb.Append(Turbulence);
    __sb.Append(",Recoil_throw_up_vector: ");
    // Handled like Base_info, so a missing vector shows as "<null>" and not as empty text.
    __sb.Append(Recoil_throw_up_vector== null ? "<null>" : Recoil_throw_up_vector.ToString());
    __sb.Append(",Recoil_throw_up_duration: ");
    __sb.Append(Recoil_throw_up_duration);
    __sb.Append(",Recoil_throw_up_recover_duration: ");
    __sb.Append(Recoil_throw_up_recover_duration);
    __sb.Append(",Recoil_viewport_shake: ");
    __sb.Append(Recoil_viewport_shake);
    __sb.Append(",Recoil_viewport_shakeDuration: ");
    __sb.Append(Recoil_viewport_shakeDuration);
    __sb.Append(",Show_acc_circle: ");
    __sb.Append(Show_acc_circle);
    __sb.Append(",Acc_radius_interference_max: ");
    __sb.Append(Acc_radius_interference_max);
    __sb.Append(",Acc_circle_alpha: ");
    __sb.Append(Acc_circle_alpha);
    __sb.Append(",Zoom_time_scale: ");
    __sb.Append(Zoom_time_scale);
    __sb.Append(",Precision: ");
    __sb.Append(Precision);
    __sb.Append(")");
    // The closing parenthesis pairs with the "TWeaponItem(" that opened the builder.
    return __sb.ToString();
  }

}
