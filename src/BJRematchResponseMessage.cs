/*
 * Answers with one 64-bit room ID as field 1 over a Thrift protocol. Assigning RoomId marks
 * __isset.roomId, Read sets it only when an I64 field 1 arrives, and Write sends it only when
 * marked.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJRematchResponseMessage : TBase
{
  private long _roomId;

  [Serializable]
  public struct Isset {
    public bool roomId;
  }

  public BJRematchResponseMessage() {
  }

  public long RoomId {
    get {
      return _roomId;
    }
    set {
      __isset.roomId = true;
      this._roomId = value;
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
          if (field.Type == TType.I64) {
            // Assigning through RoomId rather than _roomId sets the flag, so a message that is
            // read in and written back keeps field 1.
            RoomId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Other IDs are skipped so the stream stays aligned.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("BJRematchResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.roomId) {
      field.Name = "roomId";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(RoomId);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
