/*
 * Carries gang-related server limits and timings across a Thrift protocol: caps on name, tag and
 * motto length, the level and wampum needed to create a gang, application and invitation expiry,
 * and four refresh intervals. The eleven fields use three integer widths: byte for IDs 1 and 2,
 * 16-bit for IDs 3 and 8 to 11, and 32-bit for IDs 4 to 7. Read accepts a field only when its wire
 * type matches that width. Each setter flags presence in __isset, and Write emits the flagged
 * fields from ID 1 to 11 and then a Stop.
 */
using System;
using System.Text;
using Thrift.Protocol;


[Serializable]
public class TGangServerSetting : TBase
{
  /// <summary>
  /// Being a byte, each of these two caps lies in 0 to 255; a larger limit needs a wider C# type
  /// and a matching change to the wire type in both Read and Write.
  /// </summary>
  private byte _gang_name_max_length;
  private byte _gang_tag_max_length;
  /// <summary>
  /// A short holds -32768 to 32767, and the motto cap travels as I16, so both ends must agree on
  /// that width.
  /// </summary>
  private short _gang_motto_max_length;
  /// <summary>
  /// IDs 4 to 7 are 32-bit and travel as I32.
  /// </summary>
  private int _create_gang_required_level;
  private int _create_gang_needed_wampum;
  private int _gang_application_expire_time;
  private int _gang_invitation_expire_time;
  /// <summary>
  /// The four refresh intervals are 16-bit and travel as I16, so each is limited to -32768 to
  /// 32767.
  /// </summary>
  private short _gang_application_refresh_interval;
  private short _gang_invitation_refresh_interval;
  private short _gang_info_refresh_interval;
  private short _my_info_refresh_interval;
  
  /// <summary>
  /// Eleven flags, one per field, all false on a new instance. Write checks only these, so a
  /// setting that was never assigned is not sent at all rather than sent as 0.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool gang_name_max_length;
    public bool gang_tag_max_length;
    public bool gang_motto_max_length;
    public bool create_gang_required_level;
    public bool create_gang_needed_wampum;
    public bool gang_application_expire_time;
    public bool gang_invitation_expire_time;
    public bool gang_application_refresh_interval;
    public bool gang_invitation_refresh_interval;
    public bool gang_info_refresh_interval;
    public bool my_info_refresh_interval;
  }
  
  public TGangServerSetting() {
  }
  
  public byte Gang_name_max_length {
    get {
      return _gang_name_max_length;
    }
    set {
      // Assigning any value, including 0, marks the field present, and the shown code never
      // unmarks it.
      __isset.gang_name_max_length = true;
      this._gang_name_max_length = value;
    }
  }
  
  public byte Gang_tag_max_length {
    get {
      return _gang_tag_max_length;
    }
    set {
      __isset.gang_tag_max_length = true;
      this._gang_tag_max_length = value;
    }
  }
  
  public short Gang_motto_max_length {
    get {
      return _gang_motto_max_length;
    }
    set {
      __isset.gang_motto_max_length = true;
      this._gang_motto_max_length = value;
    }
  }
  
  public int Create_gang_required_level {
    get {
      return _create_gang_required_level;
    }
    set {
      __isset.create_gang_required_level = true;
      this._create_gang_required_level = value;
    }
  }
  
  public int Create_gang_needed_wampum {
    get {
      return _create_gang_needed_wampum;
    }
    set {
      __isset.create_gang_needed_wampum = true;
      this._create_gang_needed_wampum = value;
    }
  }
  
  public int Gang_application_expire_time {
    get {
      return _gang_application_expire_time;
    }
    set {
      __isset.gang_application_expire_time = true;
      this._gang_application_expire_time = value;
    }
  }
  
  public int Gang_invitation_expire_time {
    get {
      return _gang_invitation_expire_time;
    }
    set {
      __isset.gang_invitation_expire_time = true;
      this._gang_invitation_expire_time = value;
    }
  }
  
  public short Gang_application_refresh_interval {
    get {
      return _gang_application_refresh_interval;
    }
    set {
      __isset.gang_application_refresh_interval = true;
      this._gang_application_refresh_interval = value;
    }
  }
  
  public short Gang_invitation_refresh_interval {
    get {
      return _gang_invitation_refresh_interval;
    }
    set {
      __isset.gang_invitation_refresh_interval = true;
      this._gang_invitation_refresh_interval = value;
    }
  }
  
  public short Gang_info_refresh_interval {
    get {
      return _gang_info_refresh_interval;
    }
    set {
      __isset.gang_info_refresh_interval = true;
      this._gang_info_refresh_interval = value;
    }
  }
  
  public short My_info_refresh_interval {
    get {
      return _my_info_refresh_interval;
    }
    set {
      __isset.my_info_refresh_interval = true;
      this._my_info_refresh_interval = value;
    }
  }
  
  /// <summary>
  /// The flags can be read to tell which settings actually arrived from the wire, since absent ones
  /// keep their previous values and flags.
  /// </summary>
  public Isset __isset;
  
  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      // Each header gives the field's ID and wire type; a Stop type ends the struct.
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      // Routing is by ID, so the eleven fields may arrive in any order or be partly absent; Read
      // into an existing object leaves absent fields as they were.
      switch (field.ID)
      {
        case 1:
          // Both byte fields expect TType.Byte. If a sender encodes gang_name_max_length as I32,
          // this test fails, the four-byte value is skipped, and the property keeps its prior
          // value and flag.
          if (field.Type == TType.Byte) {
            Gang_name_max_length = iprot.ReadByte();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Byte) {
            Gang_tag_max_length = iprot.ReadByte();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // The motto cap and the four refresh intervals (IDs 8 to 11) are accepted only as I16,
          // matching the short properties they are assigned to.
          if (field.Type == TType.I16) {
            Gang_motto_max_length = iprot.ReadI16();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          // IDs 4 to 7 require I32; any other type for these IDs is consumed and ignored.
          if (field.Type == TType.I32) {
            Create_gang_required_level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Create_gang_needed_wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Gang_application_expire_time = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            Gang_invitation_expire_time = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I16) {
            Gang_application_refresh_interval = iprot.ReadI16();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.I16) {
            Gang_invitation_refresh_interval = iprot.ReadI16();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.I16) {
            Gang_info_refresh_interval = iprot.ReadI16();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.I16) {
            My_info_refresh_interval = iprot.ReadI16();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // An ID outside 1 to 11 is skipped by its declared type, so newer senders can add settings
        // without breaking this reader.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Runs after every field, including skipped ones, to keep the protocol's per-field state in
      // step.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }
  
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TGangServerSetting");
    oprot.WriteStructBegin(struc);
    // One TField is reused; each block sets Name, Type and ID so no value leaks from the previous
    // field.
    TField field = new TField();
    // Fields are written in ascending ID order. Each Type here must match what Read expects for
    // that ID, or the receiver will skip the value.
    if (__isset.gang_name_max_length) {
      field.Name = "gang_name_max_length";
      field.Type = TType.Byte;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Written as a single byte, matching TType.Byte and the byte-typed property.
      oprot.WriteByte(Gang_name_max_length);
      oprot.WriteFieldEnd();
    }
    if (__isset.gang_tag_max_length) {
      field.Name = "gang_tag_max_length";
      field.Type = TType.Byte;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteByte(Gang_tag_max_length);
      oprot.WriteFieldEnd();
    }
    if (__isset.gang_motto_max_length) {
      field.Name = "gang_motto_max_length";
      field.Type = TType.I16;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      // Written as I16. Changing this to a wider write without changing the Type tag, or the
      // reverse, would make the receiver skip the field.
      oprot.WriteI16(Gang_motto_max_length);
      oprot.WriteFieldEnd();
    }
    if (__isset.create_gang_required_level) {
      field.Name = "create_gang_required_level";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Create_gang_required_level);
      oprot.WriteFieldEnd();
    }
    if (__isset.create_gang_needed_wampum) {
      field.Name = "create_gang_needed_wampum";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Create_gang_needed_wampum);
      oprot.WriteFieldEnd();
    }
    if (__isset.gang_application_expire_time) {
      field.Name = "gang_application_expire_time";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Gang_application_expire_time);
      oprot.WriteFieldEnd();
    }
    if (__isset.gang_invitation_expire_time) {
      field.Name = "gang_invitation_expire_time";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Gang_invitation_expire_time);
      oprot.WriteFieldEnd();
    }
    if (__isset.gang_application_refresh_interval) {
      field.Name = "gang_application_refresh_interval";
      field.Type = TType.I16;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI16(Gang_application_refresh_interval);
      oprot.WriteFieldEnd();
    }
    if (__isset.gang_invitation_refresh_interval) {
      field.Name = "gang_invitation_refresh_interval";
      field.Type = TType.I16;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteI16(Gang_invitation_refresh_interval);
      oprot.WriteFieldEnd();
    }
    if (__isset.gang_info_refresh_interval) {
      field.Name = "gang_info_refresh_interval";
      field.Type = TType.I16;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteI16(Gang_info_refresh_interval);
      oprot.WriteFieldEnd();
    }
    if (__isset.my_info_refresh_interval) {
      field.Name = "my_info_refresh_interval";
      field.Type = TType.I16;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteI16(My_info_refresh_interval);
      oprot.WriteFieldEnd();
    }
    // Terminates the field list; Read relies on this Stop to leave its loop.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }
  
  /// <summary>
  /// Lists all eleven values whether set or not, so a 0 here does not show whether the setting was
  /// sent.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("TGangServerSetting(");
    __sb.Append("Gang_name_max_length: ");
    __sb.Append(Gang_name_max_length);
    __sb.Append(",Gang_tag_max_length: ");
    __sb.Append(Gang_tag_max_length);
    __sb.Append(",Gang_motto_max_length: ");
    __sb.Append(Gang_motto_max_length);
    __sb.Append(",Create_gang_required_level: ");
    __sb.Append(Create_gang_required_level);
    __sb.Append(",Create_gang_needed_wampum: ");
    __sb.Append(Create_gang_needed_wampum);
    __sb.Append(",Gang_application_expire_time: ");
    __sb.Append(Gang_application_expire_time);
    __sb.Append(",Gang_invitation_expire_time: ");
    __sb.Append(Gang_invitation_expire_time);
    __sb.Append(",Gang_application_refresh_interval: ");
    __sb.Append(Gang_application_refresh_interval);
    __sb.Append(",Gang_invitation_refresh_interval: ");
    __sb.Append(Gang_invitation_refresh_interval);
    __sb.Append(",Gang_info_refresh_interval: ");
    __sb.Append(Gang_info_refresh_interval);
    __sb.Append(",My_info_refresh_interval: ");
    __sb.Append(My_info_refresh_interval);
    __sb.Append(")");
    return __sb.ToString();
  }

}
