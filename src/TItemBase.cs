/*
 * Holds the common description of an item, with serialisation to and from a Thrift protocol: a
 * text slug, three enum-typed properties, two booleans and five integers. It is the struct read as
 * field 1 of TIndianItem. Each setter raises its __isset flag, and Read assigns only through the
 * setters. Write emits each field only when flagged, and the slug only when it is also non-null.
 * The numeric IDs 1 to 11 tie each value to its wire slot; renumbering or reusing one would make
 * other peers misread or skip it.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TItemBase : TBase
{
  private string _slug;
  private ITEM_TYPE _item_type;
  private ITEM_CONSUME_TYPE _consume_type;
  private bool _disabled;
  private ITEM_GENDER_TYPE _gender;
  private bool _in_store;
  private int _max_owned_qty;
  private int _price;
  private int _wampum;
  private int _required_level;
  private int _time_limit;

  /// <summary>
  /// For the bools and ints, the flag is the only way to tell "not sent" from false or 0, since
  /// both leave the backing field at its default.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool slug;
    public bool item_type;
    public bool consume_type;
    public bool disabled;
    public bool gender;
    public bool in_store;
    public bool max_owned_qty;
    public bool price;
    public bool wampum;
    public bool required_level;
    public bool time_limit;
  }

  public TItemBase() {
  }

  public string Slug {
    get {
      return _slug;
    }
    set {
      __isset.slug = true;
      this._slug = value;
    }
  }

  public ITEM_TYPE Item_type {
    get {
      return _item_type;
    }
    set {
      __isset.item_type = true;
      this._item_type = value;
    }
  }

  public ITEM_CONSUME_TYPE Consume_type {
    get {
      return _consume_type;
    }
    set {
      __isset.consume_type = true;
      this._consume_type = value;
    }
  }

  public bool Disabled {
    get {
      return _disabled;
    }
    set {
      __isset.disabled = true;
      this._disabled = value;
    }
  }

  public ITEM_GENDER_TYPE Gender {
    get {
      return _gender;
    }
    set {
      __isset.gender = true;
      this._gender = value;
    }
  }

  public bool In_store {
    get {
      return _in_store;
    }
    set {
      __isset.in_store = true;
      this._in_store = value;
    }
  }

  public int Max_owned_qty {
    get {
      return _max_owned_qty;
    }
    set {
      __isset.max_owned_qty = true;
      this._max_owned_qty = value;
    }
  }

  public int Price {
    get {
      return _price;
    }
    set {
      __isset.price = true;
      this._price = value;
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

  public int Required_level {
    get {
      return _required_level;
    }
    set {
      __isset.required_level = true;
      this._required_level = value;
    }
  }

  public int Time_limit {
    get {
      return _time_limit;
    }
    set {
      __isset.time_limit = true;
      this._time_limit = value;
    }
  }

  /// <summary>
  /// Public field, so callers may lower a flag to suppress a field on the next Write.
  /// </summary>
  public Isset __isset;

  /// <summary>
  /// Consumes fields until Stop. The switch selects by ID and then checks the wire type; if either
  /// does not match, the value is skipped so the stream position stays correct.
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
          // Text is expected under the UTF8 tag. If a peer sends this ID under another tag, the
          // value is skipped and Slug stays unchanged.
          if (field.Type == TType.UTF8) {
            Slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // The three enum fields are cast from the raw integer without validation, so an
            // unknown number is stored as-is and written back unchanged.
            Item_type = (ITEM_TYPE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Consume_type = (ITEM_CONSUME_TYPE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          // Booleans need the Bool tag; an I32 sent here would be skipped rather than converted.
          if (field.Type == TType.Bool) {
            Disabled = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Gender = (ITEM_GENDER_TYPE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Bool) {
            In_store = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            Max_owned_qty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I32) {
            Price = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.I32) {
            Wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.I32) {
            Required_level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.I32) {
            Time_limit = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs land here, which lets a writer add new fields without breaking this reader.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes flagged fields in ID order from 1 to 11, then the Stop marker and the struct end.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TItemBase");
    oprot.WriteStructBegin(struc);
    // A single TField is reused. Each block below sets its name, type and ID before
    // WriteFieldBegin, so no stale values carry over.
    TField field = new TField();
    // Slug is the only reference field, so it alone also needs a non-null value; if set to null it
    // is silently omitted.
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    if (__isset.item_type) {
      field.Name = "item_type";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // The enum goes out as its integer value, the inverse of the cast in Read, so a round trip
      // keeps even unnamed values.
      oprot.WriteI32((int)Item_type);
      oprot.WriteFieldEnd();
    }
    if (__isset.consume_type) {
      field.Name = "consume_type";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Consume_type);
      oprot.WriteFieldEnd();
    }
    if (__isset.disabled) {
      field.Name = "disabled";
      field.Type = TType.Bool;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Disabled);
      oprot.WriteFieldEnd();
    }
    if (__isset.gender) {
      field.Name = "gender";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Gender);
      oprot.WriteFieldEnd();
    }
    if (__isset.in_store) {
      field.Name = "in_store";
      field.Type = TType.Bool;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(In_store);
      oprot.WriteFieldEnd();
    }
    if (__isset.max_owned_qty) {
      field.Name = "max_owned_qty";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Max_owned_qty);
      oprot.WriteFieldEnd();
    }
    if (__isset.price) {
      field.Name = "price";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Price);
      oprot.WriteFieldEnd();
    }
    if (__isset.wampum) {
      field.Name = "wampum";
      field.Type = TType.I32;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wampum);
      oprot.WriteFieldEnd();
    }
    if (__isset.required_level) {
      field.Name = "required_level";
      field.Type = TType.I32;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Required_level);
      oprot.WriteFieldEnd();
    }
    if (__isset.time_limit) {
      field.Name = "time_limit";
      field.Type = TType.I32;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Time_limit);
      oprot.WriteFieldEnd();
    }
    // Without this marker the reader's loop would not stop at the end of this struct.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
