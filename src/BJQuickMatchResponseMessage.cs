/*
 * Sends one optional 32-bit wait time in seconds as field 1 over a Thrift protocol. Read fills it
 * when the ID and type match, and Write emits it only after it has been assigned.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJQuickMatchResponseMessage : TBase
{
  private int _wait_time_seconds;

  [Serializable]
  public struct Isset {
    public bool wait_time_seconds;
  }

  public BJQuickMatchResponseMessage() {
  }

  public int Wait_time_seconds {
    get {
      return _wait_time_seconds;
    }
    set {
      __isset.wait_time_seconds = true;
      this._wait_time_seconds = value;
    }
  }

  /// <summary>
  /// Tracks whether Wait_time_seconds was set; an unset value reads as 0 but is omitted by Write.
  /// </summary>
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
          if (field.Type == TType.I32) {
            Wait_time_seconds = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Any other field ID is skipped by its type, so extra fields from a peer don't stop the
        // read.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("BJQuickMatchResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.wait_time_seconds) {
      field.Name = "wait_time_seconds";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wait_time_seconds);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
