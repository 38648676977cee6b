/*
 * Describes one reward bundle as a Thrift struct: a map from slug strings to quantities, and a
 * wampum amount. Setters raise flags in __isset. Write sends the map only when it is flagged and
 * non-null, and sends the amount whenever it is flagged. Read fills both back through the setters
 * and skips unknown IDs.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class FBInviteRewardInfo : TBase
{
  private Dictionary<string, int> _slug_to_qty;
  private int _wampum_reward;

  [Serializable]
  public struct Isset {
    public bool slug_to_qty;
    public bool wampum_reward;
  }

  public FBInviteRewardInfo() {
  }

  public Dictionary<string, int> Slug_to_qty {
    get {
      return _slug_to_qty;
    }
    set {
      __isset.slug_to_qty = true;
      this._slug_to_qty = value;
    }
  }

  public int Wampum_reward {
    get {
      return _wampum_reward;
    }
    set {
      __isset.wampum_reward = true;
      this._wampum_reward = value;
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
              // A fresh dictionary replaces any earlier one. When a key repeats, the indexer
              // assignment keeps the later quantity, so a header count of 3 with one duplicated
              // key yields two entries.
              Slug_to_qty = new Dictionary<string, int>();
              TMap _map0 = iprot.ReadMapBegin();
              for( int _i1 = 0; _i1 < _map0.Count; ++_i1)
              {
                string _key2;
                int _val3;
                _key2 = iprot.ReadString();
                _val3 = iprot.ReadI32();
                // Each key is read as a string and each value as an i32; the key and value types
                // in the map header are not consulted.
                Slug_to_qty[_key2] = _val3;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Wampum_reward = iprot.ReadI32();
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
    TStruct struc = new TStruct("FBInviteRewardInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Slug_to_qty != null && __isset.slug_to_qty) {
      field.Name = "slug_to_qty";
      field.Type = TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header count is taken before the loop, and keys are written in the dictionary's
        // enumeration order, so entry order on the wire is not something a reader can rely on.
        oprot.WriteMapBegin(new TMap(TType.UTF8, TType.I32, Slug_to_qty.Count));
        foreach (string _iter4 in Slug_to_qty.Keys)
        {
          oprot.WriteString(_iter4);
          oprot.WriteI32(Slug_to_qty[_iter4]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    // An amount of 0 is written whenever its flag is set.
    if (__isset.wampum_reward) {
      field.Name = "wampum_reward";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wampum_reward);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
