/*
 * Holds the result of an item transaction and moves it to and from a Thrift protocol. The result
 * is made of a result code, an item slug and quantity, the player's money and wampum balances,
 * player attributes, a dialog, a streamline flag, the item and its config data. Every property
 * setter raises a matching flag in __isset. Write emits only fields whose flag is raised and, for
 * strings and structs, whose value is non-null. Read assigns through the same setters, so after a
 * read the flags show which fields arrived. ToString prints every value whatever the flags say.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute()]
public class ItemTransactionResponseMessage : TBase
{
  /// <summary>
  /// Sent on the wire as field 1, the enum cast to a 32-bit integer.
  /// </summary>
  private ITEM_TRANSACTION_CODE _result_code;
  private string _slug;
  private int _qty;
  private int _player_money;
  private int _player_wampum;
  private TPlayerAttribute _player_attributes;
  private TDialog _dialog;
  private bool _is_streamline;
  private TPlayerItem _item;
  private GetItemConfigResponseMessage _item_config_data;

  public ITEM_TRANSACTION_CODE Result_code
  {
    get
    {
      return _result_code;
    }
    // Any assignment marks the field present, even a default value. For example, setting
    // Result_code to its zero member still writes field 1, while never setting it writes nothing.
    set
    {
      __isset.result_code = true;
      this._result_code = value;
    }
  }

  public string Slug
  {
    get
    {
      return _slug;
    }
    set
    {
      __isset.slug = true;
      this._slug = value;
    }
  }

  public int Qty
  {
    get
    {
      return _qty;
    }
    // Setting Qty to 0 writes a 0 on the wire. Leaving it unset omits field 3, so a reader can
    // tell zero from absent only through __isset.
    set
    {
      __isset.qty = true;
      this._qty = value;
    }
  }

  public int Player_money
  {
    get
    {
      return _player_money;
    }
    set
    {
      __isset.player_money = true;
      this._player_money = value;
    }
  }

  public int Player_wampum
  {
    get
    {
      return _player_wampum;
    }
    set
    {
      __isset.player_wampum = true;
      this._player_wampum = value;
    }
  }

  public TPlayerAttribute Player_attributes
  {
    get
    {
      return _player_attributes;
    }
    set
    {
      __isset.player_attributes = true;
      this._player_attributes = value;
    }
  }

  public TDialog Dialog
  {
    get
    {
      return _dialog;
    }
    set
    {
      __isset.dialog = true;
      this._dialog = value;
    }
  }

  public bool Is_streamline
  {
    get
    {
      return _is_streamline;
    }
    set
    {
      __isset.is_streamline = true;
      this._is_streamline = value;
    }
  }

  public TPlayerItem Item
  {
    get
    {
      return _item;
    }
    set
    {
      __isset.item = true;
      this._item = value;
    }
  }

  public GetItemConfigResponseMessage Item_config_data
  {
    get
    {
      return _item_config_data;
    }
    set
    {
      __isset.item_config_data = true;
      this._item_config_data = value;
    }
  }


  /// <summary>
  /// One flag per field, kept in step by the setters. Because it is a public field, a caller can
  /// clear a flag, such as __isset.qty = false, to drop that field from Write without touching its
  /// stored value.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute()]
  public struct Isset {
    public bool result_code;
    public bool slug;
    public bool qty;
    public bool player_money;
    public bool player_wampum;
    public bool player_attributes;
    public bool dialog;
    public bool is_streamline;
    public bool item;
    public bool item_config_data;
  }

  /// <summary>
  /// Read never resets fields or flags first. A property the stream does not contain keeps whatever
  /// value and flag it had before the call.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      field = iprot.ReadFieldBegin();
      // The Stop marker written by Write's WriteFieldStop is the only way out of this loop.
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            // A C# enum cast accepts any integer, so a code with no named member still lands in
            // Result_code, and ToString then shows it as a number.
            Result_code = (global::ITEM_TRANSACTION_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Qty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Player_money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Player_wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          // A new instance is made and reads itself from the same protocol, consuming the nested
          // struct up to its own Stop marker before the next outer field is read.
          if (field.Type == TType.Struct) {
            Player_attributes = new TPlayerAttribute();
            Player_attributes.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Struct) {
            Dialog = new TDialog();
            Dialog.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // IDs 8 and 9 have no case here, so they fall to the default branch and are skipped.
        case 10:
          if (field.Type == TType.Bool) {
            Is_streamline = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.Struct) {
            Item = new TPlayerItem();
            Item.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.Struct) {
            Item_config_data = new GetItemConfigResponseMessage();
            Item_config_data.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Skipping by wire type consumes the whole value, including nested structs or containers,
        // so unknown fields do not desynchronise the stream.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Called after every field, whether it was read or skipped, to keep the protocol's begin/end
      // calls paired.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// A single TField object is reused for every field. Each block overwrites its name, type and ID
  /// before WriteFieldBegin, and fields go out in ascending ID order.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("ItemTransactionResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Integer and bool fields check only the flag, since they cannot be null.
    if (__isset.result_code) {
      field.Name = "result_code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Result_code);
      oprot.WriteFieldEnd();
    }
    // A Slug assigned null leaves its flag raised but is still left out, because WriteString would
    // have no value to write.
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    if (__isset.qty) {
      field.Name = "qty";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Qty);
      oprot.WriteFieldEnd();
    }
    if (__isset.player_money) {
      field.Name = "player_money";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Player_money);
      oprot.WriteFieldEnd();
    }
    if (__isset.player_wampum) {
      field.Name = "player_wampum";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Player_wampum);
      oprot.WriteFieldEnd();
    }
    if (Player_attributes != null && __isset.player_attributes) {
      field.Name = "player_attributes";
      field.Type = TType.Struct;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      Player_attributes.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Dialog != null && __isset.dialog) {
      field.Name = "dialog";
      field.Type = TType.Struct;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      Dialog.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // A set false is written just like true; only an unset flag omits field 10.
    if (__isset.is_streamline) {
      field.Name = "is_streamline";
      field.Type = TType.Bool;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_streamline);
      oprot.WriteFieldEnd();
    }
    if (Item != null && __isset.item) {
      field.Name = "item";
      field.Type = TType.Struct;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      Item.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // Nested structs are written by their own Write, which brackets its fields with its own struct
    // begin/end and stop.
    if (Item_config_data != null && __isset.item_config_data) {
      field.Name = "item_config_data";
      field.Type = TType.Struct;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      Item_config_data.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // Marks the end of this struct's fields, which is what ends the Read loop on the other side.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// ToString ignores __isset, so unset integers print as 0 and an unset bool prints as False. Null
  /// structs print as &lt;null&gt;, and a null Slug appends nothing after its label.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ItemTransactionResponseMessage(");
    __sb.Append("Result_code: ");
    __sb.Append(Result_code);
    __sb.Append(",Slug: ");
    __sb.Append(Slug);
    __sb.Append(",Qty: ");
    __sb.Append(Qty);
    __sb.Append(",Player_money: ");
    __sb.Append(Player_money);
    __sb.Append(",Player_wampum: ");
    __sb.Append(Player_wampum);
    __sb.Append(",Player_attributes: ");
    __sb.Append(Player_attributes== null ? "<null>" : Player_attributes.ToString());
    __sb.Append(",Dialog: ");
    __sb.Append(Dialog== null ? "<null>" : Dialog.ToString());
    __sb.Append(",Is_streamline: ");
    __sb.Append(Is_streamline);
    __sb.Append(",Item: ");
    __sb.Append(Item== null ? "<null>" : Item.ToString());
    __sb.Append(",Item_config_data: ");
    __sb.Append(Item_config_data== null ? "<null>" : Item_config_data.ToString());
    __sb.Append(")");
    return __sb.ToString();
  }

}
