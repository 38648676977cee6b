/*
 * Holds one sign-in message as Thrift fields numbered 1 to 24 and converts it to and from a Thrift
 * protocol stream. Each property setter stores its value and raises the matching flag in __isset,
 * which is the only record of which fields hold data. Read walks the incoming fields by ID and
 * assigns them through those setters, so each field it decodes is also flagged. Write emits a
 * field only when its flag is raised, and for strings and the byte array only when the value is
 * also non-null. ToString prints every value, whether flagged or not.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Serializable marks the class for runtime serialization; the Thrift wire form is produced
/// separately by Read and Write through TBase.
/// </summary>
[Serializable]
public class SSOSignInMessage : TBase
{
  /// <summary>
  /// The backing fields are read directly only by the property getters; assigning one of them
  /// directly would leave its __isset flag unchanged, so Write would not emit it.
  /// </summary>
  private string _session_id;
  private string _version;
  /// <summary>
  /// Value-type fields start at 0 or false and can never be null, so Write relies on the __isset
  /// flag alone to tell a real 0 from an unset field.
  /// </summary>
  private int _launch_source;
  private string _conn_type;
  private string _os_ver;
  private string _app_id;
  private string _ip;
  private string _device_type;
  private string _language;
  /// <summary>
  /// Sent as a 32-bit integer under field ID 10; the code attaches no unit to this number.
  /// </summary>
  private int _time_zone_offset;
  private string _time_zone_name;
  private string _openudid;
  private string _odin;
  private string _mac_address;
  private string _apple_ads_id;
  /// <summary>
  /// A false value is still written when the flag is raised, because only the flag is checked for
  /// bools.
  /// </summary>
  private bool _apple_ads_enable_track;
  private string _device_id;
  private string _android_id;
  private string _android_telephony_id;
  /// <summary>
  /// Raw bytes, carried on the wire as Thrift binary rather than as a UTF-8 string.
  /// </summary>
  private byte[] _json_payload;
  /// <summary>
  /// Stored as the enum but sent as its underlying 32-bit integer value.
  /// </summary>
  private OS_TYPE _os_type;
  private string _device_language;
  private string _android_ads_id;
  private bool _android_ads_enable_track;

  /// <summary>
  /// One flag per field, named after the field; a new message starts with every flag false because
  /// the struct's default is all-false.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool session_id;
    public bool version;
    public bool launch_source;
    public bool conn_type;
    public bool os_ver;
    public bool app_id;
    public bool ip;
    public bool device_type;
    public bool language;
    public bool time_zone_offset;
    public bool time_zone_name;
    public bool openudid;
    public bool odin;
    public bool mac_address;
    public bool apple_ads_id;
    public bool apple_ads_enable_track;
    public bool device_id;
    public bool android_id;
    public bool android_telephony_id;
    public bool json_payload;
    public bool os_type;
    public bool device_language;
    public bool android_ads_id;
    public bool android_ads_enable_track;
  }

  /// <summary>
  /// Leaves every field at its default and every flag false, so writing a fresh instance produces a
  /// struct with only the stop marker.
  /// </summary>
  public SSOSignInMessage() {
  }

  /// <summary>
  /// Each property follows this pattern: the getter returns the backing field and the setter raises
  /// the flag before storing. Assigning null still raises the flag, but Write skips null
  /// references, so the field is not sent.
  /// </summary>
  public string Session_id {
    get {
      return _session_id;
    }
    set {
      __isset.session_id = true;
      this._session_id = value;
    }
  }

  public string Version {
    get {
      return _version;
    }
    set {
      __isset.version = true;
      this._version = value;
    }
  }

  /// <summary>
  /// The setter flags the field even when the value is 0, so Write will then send the 0.
  /// </summary>
  public int Launch_source {
    get {
      return _launch_source;
    }
    set {
      __isset.launch_source = true;
      this._launch_source = value;
    }
  }

  public string Conn_type {
    get {
      return _conn_type;
    }
    set {
      __isset.conn_type = true;
      this._conn_type = value;
    }
  }

  public string Os_ver {
    get {
      return _os_ver;
    }
    set {
      __isset.os_ver = true;
      this._os_ver = value;
    }
  }

  public string App_id {
    get {
      return _app_id;
    }
    set {
      __isset.app_id = true;
      this._app_id = value;
    }
  }

  public string Ip {
    get {
      return _ip;
    }
    set {
      __isset.ip = true;
      this._ip = value;
    }
  }

  public string Device_type {
    get {
      return _device_type;
    }
    set {
      __isset.device_type = true;
      this._device_type = value;
    }
  }

  public string Language {
    get {
      return _language;
    }
    set {
      __isset.language = true;
      this._language = value;
    }
  }

  public int Time_zone_offset {
    get {
      return _time_zone_offset;
    }
    set {
      __isset.time_zone_offset = true;
      this._time_zone_offset = value;
    }
  }

  public string Time_zone_name {
    get {
      return _time_zone_name;
    }
    set {
      __isset.time_zone_name = true;
      this._time_zone_name = value;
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

  public string Odin {
    get {
      return _odin;
    }
    set {
      __isset.odin = true;
      this._odin = value;
    }
  }

  public string Mac_address {
    get {
      return _mac_address;
    }
    set {
      __isset.mac_address = true;
      this._mac_address = value;
    }
  }

  public string Apple_ads_id {
    get {
      return _apple_ads_id;
    }
    set {
      __isset.apple_ads_id = true;
      this._apple_ads_id = value;
    }
  }

  /// <summary>
  /// Setting false here still flags the field, so Write sends an explicit false.
  /// </summary>
  public bool Apple_ads_enable_track {
    get {
      return _apple_ads_enable_track;
    }
    set {
      __isset.apple_ads_enable_track = true;
      this._apple_ads_enable_track = value;
    }
  }

  public string Device_id {
    get {
      return _device_id;
    }
    set {
      __isset.device_id = true;
      this._device_id = value;
    }
  }

  public string Android_id {
    get {
      return _android_id;
    }
    set {
      __isset.android_id = true;
      this._android_id = value;
    }
  }

  public string Android_telephony_id {
    get {
      return _android_telephony_id;
    }
    set {
      __isset.android_telephony_id = true;
      this._android_telephony_id = value;
    }
  }

  /// <summary>
  /// The array reference is stored as given, so later changes to the caller's array also change
  /// what Write sends.
  /// </summary>
  public byte[] Json_payload {
    get {
      return _json_payload;
    }
    set {
      __isset.json_payload = true;
      this._json_payload = value;
    }
  }

  /// <summary>
  /// Any integer cast to OS_TYPE is stored as is; the setter does not check that it names a
  /// declared member.
  /// </summary>
  public OS_TYPE Os_type {
    get {
      return _os_type;
    }
    set {
      __isset.os_type = true;
      this._os_type = value;
    }
  }

  public string Device_language {
    get {
      return _device_language;
    }
    set {
      __isset.device_language = true;
      this._device_language = value;
    }
  }

  public string Android_ads_id {
    get {
      return _android_ads_id;
    }
    set {
      __isset.android_ads_id = true;
      this._android_ads_id = value;
    }
  }

  public bool Android_ads_enable_track {
    get {
      return _android_ads_enable_track;
    }
    set {
      __isset.android_ads_enable_track = true;
      this._android_ads_enable_track = value;
    }
  }

  /// <summary>
  /// Public and a mutable struct, so code that copies __isset into a local and changes the copy
  /// does not affect this message's flags.
  /// </summary>
  public Isset __isset;

  /// <summary>
  /// Reads one struct from iprot and fills this message from it. Fields absent from the stream keep
  /// their previous values and flags, so reading into a used instance merges rather than replaces.
  /// A field ID that appears twice ends with the later value.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    // Loops over fields in stream order, which need not match ID order; only the Stop marker ends
    // the loop.
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      // The Stop marker has no body, so the loop breaks before ReadFieldEnd and goes straight to
      // ReadStructEnd.
      if (field.Type == TType.Stop) { 
        break;
      }
      // Dispatch is by numeric ID, not by name, so the numbers here must match those used in Write
      // for a message to round-trip.
      switch (field.ID)
      {
        case 1:
          // A field is accepted only when its wire type matches the expected one; for example, ID
          // 1 arriving as I32 is skipped and Session_id stays untouched.
          if (field.Type == TType.UTF8) {
            Session_id = iprot.ReadString();
          } else { 
            // Skip consumes the whole value of the given type, including nested structs or
            // collections, so the stream stays aligned for the next field header.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Version = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            // Assigning through the property rather than the backing field raises the flag, so a
            // message that is read and then written again re-sends this field.
            Launch_source = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.UTF8) {
            Conn_type = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.UTF8) {
            Os_ver = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.UTF8) {
            App_id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.UTF8) {
            Ip = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.UTF8) {
            Device_type = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.UTF8) {
            Language = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.I32) {
            Time_zone_offset = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.UTF8) {
            Time_zone_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.UTF8) {
            Openudid = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.UTF8) {
            Odin = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.UTF8) {
            Mac_address = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.UTF8) {
            Apple_ads_id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.Bool) {
            Apple_ads_enable_track = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.UTF8) {
            Device_id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.UTF8) {
            Android_id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 19:
          if (field.Type == TType.UTF8) {
            Android_telephony_id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 20:
          // Thrift binary shares the String wire type with text, so this check uses TType.String
          // and the value is read with ReadBinary, not ReadString.
          if (field.Type == TType.String) {
            Json_payload = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 21:
          if (field.Type == TType.I32) {
            // The integer from the stream is cast straight to OS_TYPE, so a number with no named
            // member is kept as that number.
            Os_type = (OS_TYPE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 22:
          if (field.Type == TType.UTF8) {
            Device_language = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 23:
          if (field.Type == TType.UTF8) {
            Android_ads_id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 24:
          if (field.Type == TType.Bool) {
            Android_ads_enable_track = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped rather than rejected, so data with extra fields can still be
        // read and those fields are dropped.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Runs for every field header, including skipped and unknown ones, to keep the protocol's
      // begin/end calls balanced.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes this message as one Thrift struct, emitting flagged fields in ascending ID order from 1
  /// to 24 and ending with a stop marker. The struct name given to WriteStructBegin is used only by
  /// protocols that record names.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("SSOSignInMessage");
    oprot.WriteStructBegin(struc);
    // One TField is reused for every field; Name, Type and ID are all set again before each
    // WriteFieldBegin, so no value carries over from the previous field.
    TField field = new TField();
    // Reference fields need both conditions: a flagged null is skipped, and an unflagged non-null
    // value, possible only if the backing field is set directly, is skipped too.
    if (Session_id != null && __isset.session_id) {
      field.Name = "session_id";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Session_id);
      oprot.WriteFieldEnd();
    }
    if (Version != null && __isset.version) {
      field.Name = "version";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Version);
      oprot.WriteFieldEnd();
    }
    // For value types the flag alone decides; for example, after Launch_source = 0 the field is
    // written with value 0, while on a fresh instance it is omitted.
    if (__isset.launch_source) {
      field.Name = "launch_source";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Launch_source);
      oprot.WriteFieldEnd();
    }
    if (Conn_type != null && __isset.conn_type) {
      field.Name = "conn_type";
      field.Type = TType.UTF8;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Conn_type);
      oprot.WriteFieldEnd();
    }
    if (Os_ver != null && __isset.os_ver) {
      field.Name = "os_ver";
      field.Type = TType.UTF8;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Os_ver);
      oprot.WriteFieldEnd();
    }
    if (App_id != null && __isset.app_id) {
      field.Name = "app_id";
      field.Type = TType.UTF8;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(App_id);
      oprot.WriteFieldEnd();
    }
    if (Ip != null && __isset.ip) {
      field.Name = "ip";
      field.Type = TType.UTF8;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Ip);
      oprot.WriteFieldEnd();
    }
    if (Device_type != null && __isset.device_type) {
      field.Name = "device_type";
      field.Type = TType.UTF8;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Device_type);
      oprot.WriteFieldEnd();
    }
    if (Language != null && __isset.language) {
      field.Name = "language";
      field.Type = TType.UTF8;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Language);
      oprot.WriteFieldEnd();
    }
    // Written whenever flagged, including a 0 or negative offset; no range is enforced.
    if (__isset.time_zone_offset) {
      field.Name = "time_zone_offset";
      field.Type = TType.I32;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Time_zone_offset);
      oprot.WriteFieldEnd();
    }
    if (Time_zone_name != null && __isset.time_zone_name) {
      field.Name = "time_zone_name";
      field.Type = TType.UTF8;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Time_zone_name);
      oprot.WriteFieldEnd();
    }
    if (Openudid != null && __isset.openudid) {
      field.Name = "openudid";
      field.Type = TType.UTF8;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Openudid);
      oprot.WriteFieldEnd();
    }
    if (Odin != null && __isset.odin) {
      field.Name = "odin";
      field.Type = TType.UTF8;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Odin);
      oprot.WriteFieldEnd();
    }
    if (Mac_address != null && __isset.mac_address) {
      field.Name = "mac_address";
      field.Type = TType.UTF8;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Mac_address);
      oprot.WriteFieldEnd();
    }
    if (Apple_ads_id != null && __isset.apple_ads_id) {
      field.Name = "apple_ads_id";
      field.Type = TType.UTF8;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Apple_ads_id);
      oprot.WriteFieldEnd();
    }
    // Written whenever flagged, so false is sent explicitly rather than being left out.
    if (__isset.apple_ads_enable_track) {
      field.Name = "apple_ads_enable_track";
      field.Type = TType.Bool;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Apple_ads_enable_track);
      oprot.WriteFieldEnd();
    }
    if (Device_id != null && __isset.device_id) {
      field.Name = "device_id";
      field.Type = TType.UTF8;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Device_id);
      oprot.WriteFieldEnd();
    }
    if (Android_id != null && __isset.android_id) {
      field.Name = "android_id";
      field.Type = TType.UTF8;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Android_id);
      oprot.WriteFieldEnd();
    }
    if (Android_telephony_id != null && __isset.android_telephony_id) {
      field.Name = "android_telephony_id";
      field.Type = TType.UTF8;
      field.ID = 19;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Android_telephony_id);
      oprot.WriteFieldEnd();
    }
    // Uses the String wire type with WriteBinary so that Read's TType.String check for ID 20
    // accepts it; writing it with UTF8 would make Read skip it.
    if (Json_payload != null && __isset.json_payload) {
      field.Name = "json_payload";
      field.Type = TType.String;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Json_payload);
      oprot.WriteFieldEnd();
    }
    // The enum is cast back to its integer, mirroring the cast in Read, so any stored number goes
    // out unchanged.
    if (__isset.os_type) {
      field.Name = "os_type";
      field.Type = TType.I32;
      field.ID = 21;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Os_type);
      oprot.WriteFieldEnd();
    }
    if (Device_language != null && __isset.device_language) {
      field.Name = "device_language";
      field.Type = TType.UTF8;
      field.ID = 22;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Device_language);
      oprot.WriteFieldEnd();
    }
    if (Android_ads_id != null && __isset.android_ads_id) {
      field.Name = "android_ads_id";
      field.Type = TType.UTF8;
      field.ID = 23;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Android_ads_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.android_ads_enable_track) {
      field.Name = "android_ads_enable_track";
      field.Type = TType.Bool;
      field.ID = 24;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Android_ads_enable_track);
      oprot.WriteFieldEnd();
    }
    // Marks the end of the field list; Read's loop depends on it to stop.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Builds a one-line dump of all 24 values in ID order, ignoring __isset, so unset fields show as
  /// empty, 0, False or the default enum value.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("SSOSignInMessage(");
    __sb.Append("Session_id: ");
    // StringBuilder appends nothing for a null string, so an unset text field shows as an empty
    // gap after its label.
    __sb.Append(Session_id);
    __sb.Append(",Version: ");
    __sb.Append(Version);
    __sb.Append(",Launch_source: ");
    __sb.Append(Launch_source);
    __sb.Append(",Conn_type: ");
    __sb.Append(Conn_type);
    __sb.Append(",Os_ver: ");
    __sb.Append(Os_ver);
    __sb.Append(",App_id: ");
    __sb.Append(App_id);
    __sb.Append(",Ip: ");
    __sb.Append(Ip);
    __sb.Append(",Device_type: ");
    __sb.Append(Device_type);
    __sb.Append(",Language: ");
    __sb.Append(Language);
    __sb.Append(",Time_zone_offset: ");
    __sb.Append(Time_zone_offset);
    __sb.Append(",Time_zone_name: ");
    __sb.Append(Time_zone_name);
    __sb.Append(",Openudid: ");
    __sb.Append(Openudid);
    __sb.Append(",Odin: ");
    __sb.Append(Odin);
    __sb.Append(",Mac_address: ");
    __sb.Append(Mac_address);
    __sb.Append(",Apple_ads_id: ");
    __sb.Append(Apple_ads_id);
    __sb.Append(",Apple_ads_enable_track: ");
    __sb.Append(Apple_ads_enable_track);
    __sb.Append(",Device_id: ");
    __sb.Append(Device_id);
    __sb.Append(",Android_id: ");
    __sb.Append(Android_id);
    __sb.Append(",Android_telephony_id: ");
    __sb.Append(Android_telephony_id);
    __sb.Append(",Json_payload: ");
    // A byte array is appended through object.ToString, which prints the type name rather than the
    // bytes or their length.
    __sb.Append(Json_payload);
    __sb.Append(",Os_type: ");
    // An enum value prints as its member name, or as the bare number if no member has that value.
    __sb.Append(Os_type);
    __sb.Append(",Device_language: ");
    __sb.Append(Device_language);
    __sb.Append(",Android_ads_id: ");
    __sb.Append(Android_ads_id);
    __sb.Append(",Android_ads_enable_track: ");
    // Closes the parenthesis opened in the StringBuilder constructor, giving the form
    // SSOSignInMessage(Session_id: ...,Android_ads_enable_track: False).
    __sb.Append(Android_ads_enable_track);
    __sb.Append(")");
    return __sb.ToString();
  }

}
