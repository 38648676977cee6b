/*
 * Represents one chat entry as a Thrift struct of ten fields: ids, type, opponent name and gang
 * tag, content, an rgba string, a timestamp, and read and sender flags. Every property setter
 * marks its own flag in __isset. Read walks the fields until Stop, assigns IDs 1 to 10 through
 * those setters when the wire type matches, and skips the rest. Write replays the marked fields in
 * ID order. Strings are written only when marked and non-null, while numbers and booleans depend
 * on the flag alone.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TChat : TBase
{
  private int _chat_id;
  private TChatType _chat_type;
  private long _opponent_id;
  private string _opponent_name;
  private string _opponent_gang_tag;
  private string _content;
  private string _rgba;
  /// <summary>
  /// The timestamp is kept as a double, so it is written with WriteDouble and read back only when
  /// the field arrives as Double.
  /// </summary>
  private double _timestamp;
  private bool _is_read;
  private bool _is_send_from_me;

  /// <summary>
  /// There is one flag per property, all false on a new TChat. Write checks them, so a chat built
  /// by hand sends only what was assigned.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool chat_id;
    public bool chat_type;
    public bool opponent_id;
    public bool opponent_name;
    public bool opponent_gang_tag;
    public bool content;
    public bool rgba;
    public bool timestamp;
    public bool is_read;
    public bool is_send_from_me;
  }

  public TChat() {
  }

  public int Chat_id {
    get {
      return _chat_id;
    }
    set {
      __isset.chat_id = true;
      this._chat_id = value;
    }
  }

  public TChatType Chat_type {
    get {
      return _chat_type;
    }
    set {
      __isset.chat_type = true;
      this._chat_type = value;
    }
  }

  public long Opponent_id {
    get {
      return _opponent_id;
    }
    set {
      __isset.opponent_id = true;
      this._opponent_id = value;
    }
  }

  public string Opponent_name {
    get {
      return _opponent_name;
    }
    set {
      __isset.opponent_name = true;
      this._opponent_name = value;
    }
  }

  public string Opponent_gang_tag {
    get {
      return _opponent_gang_tag;
    }
    set {
      __isset.opponent_gang_tag = true;
      this._opponent_gang_tag = value;
    }
  }

  public string Content {
    get {
      return _content;
    }
    set {
      __isset.content = true;
      this._content = value;
    }
  }

  public string Rgba {
    get {
      return _rgba;
    }
    set {
      __isset.rgba = true;
      this._rgba = value;
    }
  }

  public double Timestamp {
    get {
      return _timestamp;
    }
    set {
      __isset.timestamp = true;
      this._timestamp = value;
    }
  }

  public bool Is_read {
    get {
      return _is_read;
    }
    set {
      __isset.is_read = true;
      this._is_read = value;
    }
  }

  public bool Is_send_from_me {
    get {
      return _is_send_from_me;
    }
    set {
      __isset.is_send_from_me = true;
      this._is_send_from_me = value;
    }
  }

  public Isset __isset;

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      // Field order on the wire does not matter, because each arriving field is routed by ID. A
      // repeated ID keeps the last value read.
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            Chat_id = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // The type is a plain cast from I32, so a number outside TChatType is stored
            // unchanged.
            Chat_type = (TChatType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I64) {
            // Opponent ids travel as I64. If one were sent as an I32, it would fall to the skip
            // branch and leave Opponent_id unmarked at 0.
            Opponent_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.UTF8) {
            // Strings are read only from UTF8 fields. Other wire types are skipped whole so the
            // next field stays aligned.
            Opponent_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.UTF8) {
            Opponent_gang_tag = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.UTF8) {
            Content = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.UTF8) {
            Rgba = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.Double) {
            Timestamp = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.Bool) {
            Is_read = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Bool) {
            Is_send_from_me = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          // Unknown IDs, such as 11, are skipped without error and leave every flag unchanged.
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TChat");
    oprot.WriteStructBegin(struc);
    // One TField is reused for every field. Name, Type and ID are all overwritten before each
    // WriteFieldBegin, so nothing carries over from the previous field.
    TField field = new TField();
    if (__isset.chat_id) {
      field.Name = "chat_id";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Chat_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.chat_type) {
      field.Name = "chat_type";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Chat_type);
      oprot.WriteFieldEnd();
    }
    if (__isset.opponent_id) {
      field.Name = "opponent_id";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Opponent_id);
      oprot.WriteFieldEnd();
    }
    // A null Opponent_name is omitted even when marked, so an explicitly cleared name reads back
    // on the other side as unset.
    if (Opponent_name != null && __isset.opponent_name) {
      field.Name = "opponent_name";
      field.Type = TType.UTF8;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Opponent_name);
      oprot.WriteFieldEnd();
    }
    if (Opponent_gang_tag != null && __isset.opponent_gang_tag) {
      field.Name = "opponent_gang_tag";
      field.Type = TType.UTF8;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Opponent_gang_tag);
      oprot.WriteFieldEnd();
    }
    if (Content != null && __isset.content) {
      field.Name = "content";
      field.Type = TType.UTF8;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Content);
      oprot.WriteFieldEnd();
    }
    if (Rgba != null && __isset.rgba) {
      field.Name = "rgba";
      field.Type = TType.UTF8;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Rgba);
      oprot.WriteFieldEnd();
    }
    // Example: a chat with Chat_id = 7, Content set and Is_read = false assigned writes fields 1,
    // 6 and 9, in that order, then the stop marker.
    if (__isset.timestamp) {
      field.Name = "timestamp";
      field.Type = TType.Double;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Timestamp);
      oprot.WriteFieldEnd();
    }
    if (__isset.is_read) {
      field.Name = "is_read";
      field.Type = TType.Bool;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_read);
      oprot.WriteFieldEnd();
    }
    // The boolean is written whenever it is marked, so false is sent explicitly and differs from
    // an absent field.
    if (__isset.is_send_from_me) {
      field.Name = "is_send_from_me";
      field.Type = TType.Bool;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_send_from_me);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
