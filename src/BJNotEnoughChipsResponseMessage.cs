/*
 * Describes a chip shortfall through four numbers sent over a Thrift protocol: chips available (ID
 * 1, I64), wampum available (ID 2, I32), wampum needed (ID 3, I32) and chips to receive (ID 4,
 * I64). Property setters mark __isset, and Read assigns through those setters when ID and type
 * agree. Write emits the marked fields in ascending ID order, followed by the stop marker.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJNotEnoughChipsResponseMessage : TBase
{
  private long _chipsAvailable;
  private int _wampumAvailable;
  private int _wampumNeeded;
  private long _chipsToReceive;

  [Serializable]
  public struct Isset {
    public bool chipsAvailable;
    public bool wampumAvailable;
    public bool wampumNeeded;
    public bool chipsToReceive;
  }

  public BJNotEnoughChipsResponseMessage() {
  }

  public long ChipsAvailable {
    get {
      return _chipsAvailable;
    }
    set {
      __isset.chipsAvailable = true;
      this._chipsAvailable = value;
    }
  }

  public int WampumAvailable {
    get {
      return _wampumAvailable;
    }
    set {
      __isset.wampumAvailable = true;
      this._wampumAvailable = value;
    }
  }

  public int WampumNeeded {
    get {
      return _wampumNeeded;
    }
    set {
      __isset.wampumNeeded = true;
      this._wampumNeeded = value;
    }
  }

  public long ChipsToReceive {
    get {
      return _chipsToReceive;
    }
    set {
      __isset.chipsToReceive = true;
      this._chipsToReceive = value;
    }
  }

  /// <summary>
  /// One flag per field; it lets a reader tell a 0 that was sent from a field that never arrived,
  /// since both read as 0.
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
          if (field.Type == TType.I64) {
            ChipsAvailable = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // Wampum amounts are 32-bit while chip amounts are 64-bit, and each case checks its own
          // type.
          if (field.Type == TType.I32) {
            WampumAvailable = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            WampumNeeded = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I64) {
            ChipsToReceive = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs go to Skip, which consumes the value of the given type so the next
        // ReadFieldBegin starts at the following field header.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("BJNotEnoughChipsResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.chipsAvailable) {
      field.Name = "chipsAvailable";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(ChipsAvailable);
      oprot.WriteFieldEnd();
    }
    if (__isset.wampumAvailable) {
      field.Name = "wampumAvailable";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(WampumAvailable);
      oprot.WriteFieldEnd();
    }
    if (__isset.wampumNeeded) {
      field.Name = "wampumNeeded";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(WampumNeeded);
      oprot.WriteFieldEnd();
    }
    // A field is emitted only when flagged, so clearing __isset.chipsToReceive drops it from the
    // output while the stored value remains.
    if (__isset.chipsToReceive) {
      field.Name = "chipsToReceive";
      field.Type = TType.I64;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(ChipsToReceive);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
