/*
 * Sends a match flag (ID 1, Bool) and a failed_time count (ID 2, I16) over a Thrift protocol.
 * Setting either property marks it in __isset. Read sets them only when the ID and wire type
 * agree, and Write emits the marked fields in ID order before the stop marker.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJQuickMatchMessage : TBase
{
  private bool _match;
  /// <summary>
  /// Stored as a 16-bit short, so it holds values from -32768 to 32767; the wire type I16 matches
  /// that width.
  /// </summary>
  private short _failed_time;

  [Serializable]
  public struct Isset {
    public bool match;
    public bool failed_time;
  }

  public BJQuickMatchMessage() {
  }

  public bool Match {
    get {
      return _match;
    }
    set {
      __isset.match = true;
      this._match = value;
    }
  }

  public short Failed_time {
    get {
      return _failed_time;
    }
    set {
      __isset.failed_time = true;
      this._failed_time = value;
    }
  }

  public Isset __isset;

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
          if (field.Type == TType.Bool) {
            Match = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I16) {
            // A failed_time sent as I32 or I64 does not match I16 and is skipped, leaving
            // Failed_time unset.
            Failed_time = iprot.ReadI16();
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
    TStruct struc = new TStruct("BJQuickMatchMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Match is written whenever flagged, including a value of false.
    if (__isset.match) {
      field.Name = "match";
      field.Type = TType.Bool;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Match);
      oprot.WriteFieldEnd();
    }
    if (__isset.failed_time) {
      field.Name = "failed_time";
      field.Type = TType.I16;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI16(Failed_time);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
