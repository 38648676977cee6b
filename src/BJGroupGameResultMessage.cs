/*
 * Carries a room ID, a leaving player's ID and a map of 64-bit keys to 64-bit chip totals as
 * Thrift fields 1, 2 and 3. Setters raise __isset flags, and Read dispatches each incoming field
 * by ID and type. Write emits the two scalar IDs when flagged and the map only when flagged and
 * non-null. Fields may arrive in any order on read but are always written in ID order.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class BJGroupGameResultMessage : TBase
{
  private long _roomId;
  private long _leavingPlayerId;
  private Dictionary<long, long> _totalChips;

  [Serializable]
  public struct Isset {
    public bool roomId;
    public bool leavingPlayerId;
    public bool totalChips;
  }

  public BJGroupGameResultMessage() {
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

  public long LeavingPlayerId {
    get {
      return _leavingPlayerId;
    }
    set {
      __isset.leavingPlayerId = true;
      this._leavingPlayerId = value;
    }
  }

  public Dictionary<long, long> TotalChips {
    get {
      return _totalChips;
    }
    set {
      __isset.totalChips = true;
      this._totalChips = value;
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
            RoomId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            LeavingPlayerId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Map) {
            {
              // Each map read starts from a new dictionary, and repeated keys keep the last value
              // read. For example, pairs (7, 100) then (7, 250) leave TotalChips[7] equal to 250.
              TotalChips = new Dictionary<long, long>();
              TMap _map1 = iprot.ReadMapBegin();
              for( int _i2 = 0; _i2 < _map1.Count; ++_i2)
              {
                long _key3;
                long _val4;
                _key3 = iprot.ReadI64();
                _val4 = iprot.ReadI64();
                TotalChips[_key3] = _val4;
              }
              iprot.ReadMapEnd();
            }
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
    TStruct struc = new TStruct("BJGroupGameResultMessage");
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
    if (__isset.leavingPlayerId) {
      field.Name = "leavingPlayerId";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(LeavingPlayerId);
      oprot.WriteFieldEnd();
    }
    if (TotalChips != null && __isset.totalChips) {
      field.Name = "totalChips";
      field.Type = TType.Map;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The header records I64 as both the key and value type, plus the entry count; after it,
        // each key is followed directly by its value.
        oprot.WriteMapBegin(new TMap(TType.I64, TType.I64, TotalChips.Count));
        foreach (long _iter5 in TotalChips.Keys)
        {
          oprot.WriteI64(_iter5);
          oprot.WriteI64(TotalChips[_iter5]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
