/*
 * Bundles a game's final state as Thrift fields 1 to 3: a map from 64-bit keys to chip counts, a
 * map from 64-bit keys to BJHand, and a nested BJGameResult. Read rebuilds each map entry by entry
 * and hands nested structs to BJHand.Read and BJGameResult.Read; Write mirrors this with their
 * Write methods. A field is written only when its __isset flag is raised and its reference is
 * non-null.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class BJGameResultMessage : TBase
{
  private Dictionary<long, long> _chips;
  private Dictionary<long, BJHand> _hand;
  private BJGameResult _result;

  [Serializable]
  public struct Isset {
    public bool chips;
    public bool hand;
    public bool result;
  }

  public BJGameResultMessage() {
  }

  public Dictionary<long, long> Chips {
    get {
      return _chips;
    }
    set {
      __isset.chips = true;
      this._chips = value;
    }
  }

  public Dictionary<long, BJHand> Hand {
    get {
      return _hand;
    }
    set {
      __isset.hand = true;
      this._hand = value;
    }
  }

  public BJGameResult Result {
    get {
      return _result;
    }
    set {
      __isset.result = true;
      this._result = value;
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
          if (field.Type == TType.Map) {
            {
              // A fresh dictionary replaces any earlier one before entries are read, so a second
              // read never merges with old data. A duplicate key keeps the last value, because the
              // indexer overwrites instead of throwing.
              Chips = new Dictionary<long, long>();
              TMap _map1 = iprot.ReadMapBegin();
              for( int _i2 = 0; _i2 < _map1.Count; ++_i2)
              {
                long _key3;
                long _val4;
                _key3 = iprot.ReadI64();
                _val4 = iprot.ReadI64();
                Chips[_key3] = _val4;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Map) {
            {
              Hand = new Dictionary<long, BJHand>();
              TMap _map5 = iprot.ReadMapBegin();
              for( int _i6 = 0; _i6 < _map5.Count; ++_i6)
              {
                long _key7;
                BJHand _val8;
                _key7 = iprot.ReadI64();
                // Each value is a full nested struct; BJHand.Read consumes its fields up to its
                // own Stop marker before the next key is read.
                _val8 = new BJHand();
                _val8.Read(iprot);
                Hand[_key7] = _val8;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            // Result is replaced with a new BJGameResult, so fields from a previous result do not
            // carry into the new one.
            Result = new BJGameResult();
            Result.Read(iprot);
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
    TStruct struc = new TStruct("BJGameResultMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Chips != null && __isset.chips) {
      field.Name = "chips";
      field.Type = TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The pair count in the map header is taken from Chips.Count before any entry is written,
        // so the dictionary must not change while Write runs.
        oprot.WriteMapBegin(new TMap(TType.I64, TType.I64, Chips.Count));
        foreach (long _iter9 in Chips.Keys)
        {
          oprot.WriteI64(_iter9);
          oprot.WriteI64(Chips[_iter9]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Hand != null && __isset.hand) {
      field.Name = "hand";
      field.Type = TType.Map;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.I64, TType.Struct, Hand.Count));
        // Keys are enumerated and each value is fetched by key; entries go out in whatever order
        // the dictionary yields, which the reader does not rely on.
        foreach (long _iter10 in Hand.Keys)
        {
          oprot.WriteI64(_iter10);
          Hand[_iter10].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Result != null && __isset.result) {
      field.Name = "result";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      Result.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
