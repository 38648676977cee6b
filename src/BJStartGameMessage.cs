/*
 * Encodes a game-start message as a Thrift struct with five fields: game id (1), a nested
 * BJTableInfo (2), starting player id (3), a map of player id to bank chips (4) and TimeoutSecs
 * (5). Each property setter marks its flag in __isset, and Read fills fields through those setters
 * as they arrive. Write emits only flagged fields in ID order and ends with a stop marker. The
 * nested table is read and written by handing the same protocol to BJTableInfo's own Read and
 * Write.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class BJStartGameMessage : TBase
{
  private long _gameId;
  private BJTableInfo _table;
  private long _startingPlayerId;
  private Dictionary<long, long> _playersBankChips;
  private int _timeoutSecs;

  [Serializable]
  public struct Isset {
    public bool gameId;
    public bool table;
    public bool startingPlayerId;
    public bool playersBankChips;
    public bool timeoutSecs;
  }

  public BJStartGameMessage() {
  }

  public long GameId {
    get {
      return _gameId;
    }
    set {
      __isset.gameId = true;
      this._gameId = value;
    }
  }

  public BJTableInfo Table {
    get {
      return _table;
    }
    set {
      __isset.table = true;
      this._table = value;
    }
  }

  public long StartingPlayerId {
    get {
      return _startingPlayerId;
    }
    set {
      __isset.startingPlayerId = true;
      this._startingPlayerId = value;
    }
  }

  public Dictionary<long, long> PlayersBankChips {
    get {
      return _playersBankChips;
    }
    set {
      __isset.playersBankChips = true;
      this._playersBankChips = value;
    }
  }

  public int TimeoutSecs {
    get {
      return _timeoutSecs;
    }
    set {
      __isset.timeoutSecs = true;
      this._timeoutSecs = value;
    }
  }

  /// <summary>
  /// A flag stays true even if a reference property is later set to null, which is why Write also
  /// checks the reference for null.
  /// </summary>
  public Isset __isset;

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      field = iprot.ReadFieldBegin();
      // The loop ends only at the Stop marker. Fields may arrive in any order, and a field seen
      // twice overwrites the earlier value.
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I64) {
            GameId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // A fresh BJTableInfo is created for each occurrence, so nothing from a previous table
          // survives. A field 2 with the wrong type is skipped, leaving Table and its flag
          // untouched.
          if (field.Type == TType.Struct) {
            Table = new BJTableInfo();
            Table.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I64) {
            StartingPlayerId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Map) {
            {
              // The dictionary is replaced, not merged. A repeated key in the wire map keeps its
              // last value, because the indexer overwrites where Add would throw. An empty map
              // yields an empty but flagged dictionary.
              PlayersBankChips = new Dictionary<long, long>();
              TMap _map1 = iprot.ReadMapBegin();
              for( int _i2 = 0; _i2 < _map1.Count; ++_i2)
              {
                long _key3;
                long _val4;
                _key3 = iprot.ReadI64();
                _val4 = iprot.ReadI64();
                PlayersBankChips[_key3] = _val4;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            TimeoutSecs = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped, so senders with extra fields still decode.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("BJStartGameMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.gameId) {
      field.Name = "gameId";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(GameId);
      oprot.WriteFieldEnd();
    }
    if (Table != null && __isset.table) {
      field.Name = "table";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Table.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.startingPlayerId) {
      field.Name = "startingPlayerId";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(StartingPlayerId);
      oprot.WriteFieldEnd();
    }
    // A null map is skipped even when flagged. Otherwise the header declares Count entries, and
    // each entry is written as key then value, both I64.
    if (PlayersBankChips != null && __isset.playersBankChips) {
      field.Name = "playersBankChips";
      field.Type = TType.Map;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.I64, TType.I64, PlayersBankChips.Count));
        foreach (long _iter5 in PlayersBankChips.Keys)
        {
          oprot.WriteI64(_iter5);
          oprot.WriteI64(PlayersBankChips[_iter5]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.timeoutSecs) {
      field.Name = "timeoutSecs";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(TimeoutSecs);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
