/*
 * Maps integer keys to FBInviteRewardInfo bundles in a single Thrift map field with ID 1. Read
 * builds a new dictionary, reading each key as an i32 and each value by calling
 * FBInviteRewardInfo.Read. Write mirrors this: it writes each key, then calls Write on the
 * matching value. The field is sent only when it is flagged and non-null.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class FBInviteRewardResponseMessage : TBase
{
  private Dictionary<int, FBInviteRewardInfo> _level_to_reward;

  [Serializable]
  public struct Isset {
    public bool level_to_reward;
  }

  public FBInviteRewardResponseMessage() {
  }

  public Dictionary<int, FBInviteRewardInfo> Level_to_reward {
    get {
      return _level_to_reward;
    }
    set {
      __isset.level_to_reward = true;
      this._level_to_reward = value;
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
              // If a key repeats, the later bundle overwrites the earlier one, so the dictionary
              // can end up with fewer entries than the header count.
              Level_to_reward = new Dictionary<int, FBInviteRewardInfo>();
              TMap _map1 = iprot.ReadMapBegin();
              for( int _i2 = 0; _i2 < _map1.Count; ++_i2)
              {
                int _key3;
                FBInviteRewardInfo _val4;
                _key3 = iprot.ReadI32();
                _val4 = new FBInviteRewardInfo();
                _val4.Read(iprot);
                Level_to_reward[_key3] = _val4;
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
    TStruct struc = new TStruct("FBInviteRewardResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Level_to_reward != null && __isset.level_to_reward) {
      field.Name = "level_to_reward";
      field.Type = TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Level_to_reward.Count));
        foreach (int _iter5 in Level_to_reward.Keys)
        {
          oprot.WriteI32(_iter5);
          // Write is called on each value directly, so every entry must hold a non-null
          // FBInviteRewardInfo.
          Level_to_reward[_iter5].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
