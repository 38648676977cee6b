/*
 * Carries the result of a steal: the amount stolen, the opponent's money, whether energy was
 * spent, and two optional nested structs for mission progress and a mission rank-up reward. Read
 * walks the Thrift fields until Stop and routes IDs 1 to 5 through the property setters, so
 * __isset reflects what arrived. Each nested struct gets its own Read on the same protocol. Write
 * mirrors this: it writes the three scalars when marked and the two structs only when marked and
 * non-null.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class StealMoneyResponseMessage : TBase
{
  private int _steal_money;
  private int _opponent_money;
  private bool _is_cost_energy;
  private MissionProgressMessageList _mission_progress;
  private MissionRankUpRewardMessage _mission_rankup_reward;

  /// <summary>
  /// All flags start false. Read sets a flag only for a field that arrived with the expected type,
  /// so callers can check a flag before trusting a zero amount.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool steal_money;
    public bool opponent_money;
    public bool is_cost_energy;
    public bool mission_progress;
    public bool mission_rankup_reward;
  }

  public StealMoneyResponseMessage() {
  }

  public int Steal_money {
    get {
      return _steal_money;
    }
    set {
      __isset.steal_money = true;
      this._steal_money = value;
    }
  }

  public int Opponent_money {
    get {
      return _opponent_money;
    }
    set {
      __isset.opponent_money = true;
      this._opponent_money = value;
    }
  }

  public bool Is_cost_energy {
    get {
      return _is_cost_energy;
    }
    set {
      __isset.is_cost_energy = true;
      this._is_cost_energy = value;
    }
  }

  public MissionProgressMessageList Mission_progress {
    get {
      return _mission_progress;
    }
    set {
      __isset.mission_progress = true;
      this._mission_progress = value;
    }
  }

  public MissionRankUpRewardMessage Mission_rankup_reward {
    get {
      return _mission_rankup_reward;
    }
    set {
      __isset.mission_rankup_reward = true;
      this._mission_rankup_reward = value;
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
          if (field.Type == TType.I32) {
            Steal_money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Opponent_money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Bool) {
            Is_cost_energy = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
            // Each nested struct is built fresh and reads itself from the current stream position.
            // It must consume exactly its own fields, up to its stop marker, before control
            // returns here.
            Mission_progress = new MissionProgressMessageList();
            Mission_progress.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Struct) {
            Mission_rankup_reward = new MissionRankUpRewardMessage();
            Mission_rankup_reward.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          // Skip consumes a whole value of the given type, including nested structs and lists,
          // which keeps the stream aligned for the next field.
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("StealMoneyResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.steal_money) {
      field.Name = "steal_money";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Steal_money);
      oprot.WriteFieldEnd();
    }
    if (__isset.opponent_money) {
      field.Name = "opponent_money";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Opponent_money);
      oprot.WriteFieldEnd();
    }
    if (__isset.is_cost_energy) {
      field.Name = "is_cost_energy";
      field.Type = TType.Bool;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_cost_energy);
      oprot.WriteFieldEnd();
    }
    // A nested struct assigned null has its flag set but is left out, so the peer sees field 4 as
    // absent.
    if (Mission_progress != null && __isset.mission_progress) {
      field.Name = "mission_progress";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      // The nested Write adds its own struct begin, fields and stop marker between this field's
      // begin and end.
      Mission_progress.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Mission_rankup_reward != null && __isset.mission_rankup_reward) {
      field.Name = "mission_rankup_reward";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      Mission_rankup_reward.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
