/*
 * Thrift request struct with two 32-bit ints, Index and Count, read from and written to a
 * TProtocol. Setters raise the matching __isset flag and Write emits only flagged fields. These
 * are ints, so there is no null check, and a value set to 0 is still written.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class GetNearbyPlayersMessage : TBase
{
  private int _index;
  private int _count;

  [Serializable]
  public struct Isset {
    public bool index;
    public bool count;
  }

  public GetNearbyPlayersMessage() {
  }

  public int Index {
    get {
      return _index;
    }
    set {
      __isset.index = true;
      this._index = value;
    }
  }

  public int Count {
    get {
      return _count;
    }
    set {
      __isset.count = true;
      this._count = value;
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
          // A wrong wire type under ID 1 or 2 is skipped. The int then keeps its previous value (0
          // on a new instance) and its flag stays false.
          if (field.Type == TType.I32) {
            Index = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Count = iprot.ReadI32();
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
    TStruct struc = new TStruct("GetNearbyPlayersMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An unset Index is not sent at all. This differs from sending 0: the reader sees the flag
    // false rather than a zero value.
    if (__isset.index) {
      field.Name = "index";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Index);
      oprot.WriteFieldEnd();
    }
    if (__isset.count) {
      field.Name = "count";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Count);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
