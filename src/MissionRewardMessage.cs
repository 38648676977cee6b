/*
 * Holds a mission ID and five integer reward and rank values as a Thrift struct with field IDs 1
 * to 6. Setters mark each field present in __isset; Read assigns through those setters and Write
 * sends only the marked fields, so unassigned values are absent on the wire rather than sent as
 * zero. All six fields are plain int, so no null check guards any of them.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class MissionRewardMessage : TBase
{
  private int _mission_id;
  private int _mission_curstep_reward_bounty;
  private int _mission_curstep_reward_money;
  private int _mission_curstep_reward_wampum;
  private int _mission_rankup_reward_wampum;
  private int _mission_rankup_star;

  /// <summary>
  /// Tracks which of the six ints were assigned; all flags start false on construction, and this
  /// class never clears them.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool mission_id;
    public bool mission_curstep_reward_bounty;
    public bool mission_curstep_reward_money;
    public bool mission_curstep_reward_wampum;
    public bool mission_rankup_reward_wampum;
    public bool mission_rankup_star;
  }

  public MissionRewardMessage() {
  }

  public int Mission_id {
    get {
      return _mission_id;
    }
    set {
      __isset.mission_id = true;
      this._mission_id = value;
    }
  }

  public int Mission_curstep_reward_bounty {
    get {
      return _mission_curstep_reward_bounty;
    }
    set {
      __isset.mission_curstep_reward_bounty = true;
      this._mission_curstep_reward_bounty = value;
    }
  }

  public int Mission_curstep_reward_money {
    get {
      return _mission_curstep_reward_money;
    }
    set {
      __isset.mission_curstep_reward_money = true;
      this._mission_curstep_reward_money = value;
    }
  }

  public int Mission_curstep_reward_wampum {
    get {
      return _mission_curstep_reward_wampum;
    }
    set {
      __isset.mission_curstep_reward_wampum = true;
      this._mission_curstep_reward_wampum = value;
    }
  }

  public int Mission_rankup_reward_wampum {
    get {
      return _mission_rankup_reward_wampum;
    }
    set {
      __isset.mission_rankup_reward_wampum = true;
      this._mission_rankup_reward_wampum = value;
    }
  }

  public int Mission_rankup_star {
    get {
      return _mission_rankup_star;
    }
    set {
      __isset.mission_rankup_star = true;
      this._mission_rankup_star = value;
    }
  }

  public Isset __isset;

  /// <summary>
  /// Read does not reset fields or flags first, so reusing an instance keeps earlier values for any
  /// ID the new stream omits. Example: after reading mission_id 7, reading a stream that holds only
  /// field 3 leaves Mission_id at 7 with its flag still set.
  /// </summary>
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
          // Type must match as well as ID: a field 1 sent as I64 is skipped whole and Mission_id
          // keeps its prior value.
          if (field.Type == TType.I32) {
            Mission_id = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Mission_curstep_reward_bounty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Mission_curstep_reward_money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Mission_curstep_reward_wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Mission_rankup_reward_wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Mission_rankup_star = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // IDs outside 1 to 6 are skipped by their wire type, so a sender with more fields still
        // parses.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("MissionRewardMessage");
    oprot.WriteStructBegin(struc);
    // One TField is reused for every field; each block overwrites Name, Type and ID before
    // WriteFieldBegin, so that order must hold.
    TField field = new TField();
    // Fields are written in ID order from 1 to 6; Read accepts any order since it dispatches by
    // ID.
    if (__isset.mission_id) {
      field.Name = "mission_id";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Mission_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.mission_curstep_reward_bounty) {
      field.Name = "mission_curstep_reward_bounty";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Mission_curstep_reward_bounty);
      oprot.WriteFieldEnd();
    }
    if (__isset.mission_curstep_reward_money) {
      field.Name = "mission_curstep_reward_money";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Mission_curstep_reward_money);
      oprot.WriteFieldEnd();
    }
    if (__isset.mission_curstep_reward_wampum) {
      field.Name = "mission_curstep_reward_wampum";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Mission_curstep_reward_wampum);
      oprot.WriteFieldEnd();
    }
    if (__isset.mission_rankup_reward_wampum) {
      field.Name = "mission_rankup_reward_wampum";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Mission_rankup_reward_wampum);
      oprot.WriteFieldEnd();
    }
    if (__isset.mission_rankup_star) {
      field.Name = "mission_rankup_star";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Mission_rankup_star);
      oprot.WriteFieldEnd();
    }
    // WriteFieldStop must come before WriteStructEnd; it is the marker that ends Read's loop.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
