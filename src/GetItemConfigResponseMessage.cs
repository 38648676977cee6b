/*
 * Carries an item configuration reply: two int version numbers, eight typed lists of item structs
 * and a nested ItemSettings struct. Read walks the stream field by field, building a fresh list
 * for each list field and filling it by calling each element's own Read; unknown or mistyped
 * fields are skipped. Write emits the flagged, non-null fields in ascending ID order, each list
 * preceded by a header with its element type and count, then a stop marker. Presence rests on the
 * __isset flags that the setters raise, so a missing list stays null rather than empty.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class GetItemConfigResponseMessage : TBase
{
  /// <summary>
  /// Both version numbers are plain ints whose presence is known only through __isset; neither is
  /// compared with the other or checked for range here.
  /// </summary>
  private int _latest_version;
  private int _prev_client_data_version;
  /// <summary>
  /// Each list is null until assigned or read; null means the field was not received, while an
  /// empty list means it was received with zero elements.
  /// </summary>
  private List<TEnergyRefillItem> _energy_refill_items;
  private List<TChangeAttributeItem> _change_attribute_items;
  private List<TDressItem> _dress_items;
  private List<TSafeItem> _safe_items;
  private List<TSecondaryItem> _secondary_items;
  private List<TIndianItem> _indian_items;
  private List<TWeaponItem> _weapon_items;
  private List<TDummyItem> _dummy_items;
  /// <summary>
  /// Nested struct with its own Read and Write; this class only creates it, delegates to it and
  /// writes its field header.
  /// </summary>
  private ItemSettings _settings;

  /// <summary>
  /// One flag per field, raised by the setters; nothing here lowers them, so a field once set is
  /// written on every later Write until a caller clears the flag.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool latest_version;
    public bool prev_client_data_version;
    public bool energy_refill_items;
    public bool change_attribute_items;
    public bool dress_items;
    public bool safe_items;
    public bool secondary_items;
    public bool indian_items;
    public bool weapon_items;
    public bool dummy_items;
    public bool settings;
  }

  public GetItemConfigResponseMessage() {
  }

  public int Latest_version {
    get {
      return _latest_version;
    }
    set {
      __isset.latest_version = true;
      this._latest_version = value;
    }
  }

  public int Prev_client_data_version {
    get {
      return _prev_client_data_version;
    }
    set {
      __isset.prev_client_data_version = true;
      this._prev_client_data_version = value;
    }
  }

  public List<TEnergyRefillItem> Energy_refill_items {
    get {
      return _energy_refill_items;
    }
    set {
      __isset.energy_refill_items = true;
      this._energy_refill_items = value;
    }
  }

  public List<TChangeAttributeItem> Change_attribute_items {
    get {
      return _change_attribute_items;
    }
    set {
      __isset.change_attribute_items = true;
      this._change_attribute_items = value;
    }
  }

  public List<TDressItem> Dress_items {
    get {
      return _dress_items;
    }
    set {
      __isset.dress_items = true;
      this._dress_items = value;
    }
  }

  public List<TSafeItem> Safe_items {
    get {
      return _safe_items;
    }
    set {
      __isset.safe_items = true;
      this._safe_items = value;
    }
  }

  public List<TSecondaryItem> Secondary_items {
    get {
      return _secondary_items;
    }
    set {
      __isset.secondary_items = true;
      this._secondary_items = value;
    }
  }

  public List<TIndianItem> Indian_items {
    get {
      return _indian_items;
    }
    set {
      __isset.indian_items = true;
      this._indian_items = value;
    }
  }

  public List<TWeaponItem> Weapon_items {
    get {
      return _weapon_items;
    }
    set {
      __isset.weapon_items = true;
      this._weapon_items = value;
    }
  }

  public List<TDummyItem> Dummy_items {
    get {
      return _dummy_items;
    }
    set {
      __isset.dummy_items = true;
      this._dummy_items = value;
    }
  }

  public ItemSettings Settings {
    get {
      return _settings;
    }
    set {
      __isset.settings = true;
      this._settings = value;
    }
  }

  /// <summary>
  /// Public so callers can inspect which fields came in, or adjust what the next Write sends.
  /// </summary>
  public Isset __isset;

  /// <summary>
  /// Matches fields by ID in any order; fields absent from the stream keep their old values and
  /// flags, so reusing an instance mixes old and new data.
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
        // Version fields accept only I32; any other wire type on IDs 1 or 2 is skipped and leaves
        // the property and its flag untouched.
        case 1:
          if (field.Type == TType.I32) {
            Latest_version = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Prev_client_data_version = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // Only the outer wire type is checked; when it is List, the loop then reads as many
          // elements as the list header declares, each through TEnergyRefillItem's own Read.
          if (field.Type == TType.List) {
            {
              // Assigning through the setter raises the flag before any element is read, so even a
              // zero-length list marks the field present.
              Energy_refill_items = new List<TEnergyRefillItem>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TEnergyRefillItem _elem3;
                _elem3 = new TEnergyRefillItem();
                // Each element consumes its own struct, stop marker included, which leaves the
                // stream positioned at the next element or at the list end.
                _elem3.Read(iprot);
                Energy_refill_items.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.List) {
            {
              // Same counted-loop pattern as field 3: a fresh list replaces any previous one, and
              // its length equals the header count, e.g. a count of 4 yields 4 elements.
              Change_attribute_items = new List<TChangeAttributeItem>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                TChangeAttributeItem _elem6;
                _elem6 = new TChangeAttributeItem();
                _elem6.Read(iprot);
                Change_attribute_items.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.List) {
            {
              Dress_items = new List<TDressItem>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                TDressItem _elem9;
                _elem9 = new TDressItem();
                _elem9.Read(iprot);
                Dress_items.Add(_elem9);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.List) {
            {
              Safe_items = new List<TSafeItem>();
              TList _list10 = iprot.ReadListBegin();
              for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
              {
                TSafeItem _elem12;
                _elem12 = new TSafeItem();
                _elem12.Read(iprot);
                Safe_items.Add(_elem12);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.List) {
            {
              // Fields 5 to 10 repeat the counted-loop pattern exactly, each with its own element
              // type; a wrong type on any of them skips just that field.
              Secondary_items = new List<TSecondaryItem>();
              TList _list13 = iprot.ReadListBegin();
              for( int _i14 = 0; _i14 < _list13.Count; ++_i14)
              {
                TSecondaryItem _elem15;
                _elem15 = new TSecondaryItem();
                _elem15.Read(iprot);
                Secondary_items.Add(_elem15);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.List) {
            {
              Indian_items = new List<TIndianItem>();
              TList _list16 = iprot.ReadListBegin();
              for( int _i17 = 0; _i17 < _list16.Count; ++_i17)
              {
                TIndianItem _elem18;
                _elem18 = new TIndianItem();
                _elem18.Read(iprot);
                Indian_items.Add(_elem18);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.List) {
            {
              Weapon_items = new List<TWeaponItem>();
              TList _list19 = iprot.ReadListBegin();
              for( int _i20 = 0; _i20 < _list19.Count; ++_i20)
              {
                TWeaponItem _elem21;
                _elem21 = new TWeaponItem();
                _elem21.Read(iprot);
                Weapon_items.Add(_elem21);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.List) {
            {
              // The last list field, ID 10, follows the same rule; elements are added in stream
              // order, so list order on the wire is preserved.
              Dummy_items = new List<TDummyItem>();
              TList _list22 = iprot.ReadListBegin();
              for( int _i23 = 0; _i23 < _list22.Count; ++_i23)
              {
                TDummyItem _elem24;
                _elem24 = new TDummyItem();
                _elem24.Read(iprot);
                Dummy_items.Add(_elem24);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.Struct) {
            // Field 11 must arrive as a Struct; a new ItemSettings is created and flagged before
            // its Read fills it.
            Settings = new ItemSettings();
            Settings.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped whole, so a sender with extra fields can still be read by this
        // class.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Runs after every field, skipped ones included, keeping begin and end calls paired.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// The single TField is reused for every field and rewritten before each WriteFieldBegin; the IDs
  /// and types here must stay in step with the cases in Read.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GetItemConfigResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Int fields are sent whenever flagged, even when the value is 0, and omitted when never set.
    if (__isset.latest_version) {
      field.Name = "latest_version";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Latest_version);
      oprot.WriteFieldEnd();
    }
    if (__isset.prev_client_data_version) {
      field.Name = "prev_client_data_version";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Prev_client_data_version);
      oprot.WriteFieldEnd();
    }
    // List fields need both a non-null list and a raised flag; an empty flagged list is still
    // sent, as a header with count 0, so the reader gets an empty list instead of null.
    if (Energy_refill_items != null && __isset.energy_refill_items) {
      field.Name = "energy_refill_items";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // Header element type is always Struct and the count comes from the list before iterating,
        // so exactly that many elements must follow for the reader to stay aligned.
        oprot.WriteListBegin(new TList(TType.Struct, Energy_refill_items.Count));
        foreach (TEnergyRefillItem _iter25 in Energy_refill_items)
        {
          _iter25.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Change_attribute_items != null && __isset.change_attribute_items) {
      field.Name = "change_attribute_items";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Change_attribute_items.Count));
        foreach (TChangeAttributeItem _iter26 in Change_attribute_items)
        {
          _iter26.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Dress_items != null && __isset.dress_items) {
      field.Name = "dress_items";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Dress_items.Count));
        foreach (TDressItem _iter27 in Dress_items)
        {
          _iter27.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Safe_items != null && __isset.safe_items) {
      field.Name = "safe_items";
      field.Type = TType.List;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Safe_items.Count));
        foreach (TSafeItem _iter28 in Safe_items)
        {
          _iter28.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Secondary_items != null && __isset.secondary_items) {
      field.Name = "secondary_items";
      field.Type = TType.List;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Secondary_items.Count));
        foreach (TSecondaryItem _iter29 in Secondary_items)
        {
          _iter29.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Indian_items != null && __isset.indian_items) {
      field.Name = "indian_items";
      field.Type = TType.List;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Indian_items.Count));
        foreach (TIndianItem _iter30 in Indian_items)
        {
          _iter30.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Weapon_items != null && __isset.weapon_items) {
      field.Name = "weapon_items";
      field.Type = TType.List;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Weapon_items.Count));
        foreach (TWeaponItem _iter31 in Weapon_items)
        {
          _iter31.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Dummy_items != null && __isset.dummy_items) {
      field.Name = "dummy_items";
      field.Type = TType.List;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Dummy_items.Count));
        foreach (TDummyItem _iter32 in Dummy_items)
        {
          _iter32.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Settings is written only when flagged and non-null; the nested Write supplies its own fields
    // and stop marker.
    if (Settings != null && __isset.settings) {
      field.Name = "settings";
      field.Type = TType.Struct;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      Settings.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // Closes the struct; without this stop marker a reader's field loop would not end.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
