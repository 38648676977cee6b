/*
 * Holds a mission list reply: a list of TMissionInfo, a list of MissionRewardMessage and one int
 * limit. Read matches fields by ID, builds fresh lists whose elements read themselves from the
 * stream, and skips unknown or mistyped fields. Write emits flagged fields in ID order, each list
 * preceded by a struct-typed header with its count, then a stop marker. Presence is tracked by
 * __isset flags that the setters raise and nothing here clears.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class GetMissionInfoListResponseMessage : TBase
{
  private List<TMissionInfo> _mission_info_list;
  private List<MissionRewardMessage> _mission_reward;
  /// <summary>
  /// An int limit with no range check; its presence is known only through __isset, so 0 may be a
  /// real value.
  /// </summary>
  private int _max_daily_finished_mission_num;

  [Serializable]
  public struct Isset {
    public bool mission_info_list;
    public bool mission_reward;
    public bool max_daily_finished_mission_num;
  }

  public GetMissionInfoListResponseMessage() {
  }

  public List<TMissionInfo> Mission_info_list {
    get {
      return _mission_info_list;
    }
    set {
      __isset.mission_info_list = true;
      this._mission_info_list = value;
    }
  }

  public List<MissionRewardMessage> Mission_reward {
    get {
      return _mission_reward;
    }
    set {
      __isset.mission_reward = true;
      this._mission_reward = value;
    }
  }

  public int Max_daily_finished_mission_num {
    get {
      return _max_daily_finished_mission_num;
    }
    set {
      __isset.max_daily_finished_mission_num = true;
      this._max_daily_finished_mission_num = value;
    }
  }

  /// <summary>
  /// Public so callers can see which fields arrived, or change what the next Write includes.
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
          if (field.Type == TType.List) {
            {
              // A new list replaces any previous one and raises its flag; a header count of 0
              // gives an empty, non-null list that counts as present.
              Mission_info_list = new List<TMissionInfo>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TMissionInfo _elem3;
                _elem3 = new TMissionInfo();
                // Each element reads its own struct through to its stop marker, so the loop can
                // trust the header count to stay aligned.
                _elem3.Read(iprot);
                Mission_info_list.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // Same pattern for field 2: elements keep their stream order, and a type other than
              // List skips the field, leaving Mission_reward unchanged.
              Mission_reward = new List<MissionRewardMessage>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                MissionRewardMessage _elem6;
                _elem6 = new MissionRewardMessage();
                _elem6.Read(iprot);
                Mission_reward.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // Accepted only as I32; a field missing from the stream keeps whatever value and flag
          // the instance already had.
          if (field.Type == TType.I32) {
            Max_daily_finished_mission_num = iprot.ReadI32();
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
    TStruct struc = new TStruct("GetMissionInfoListResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Lists go out only when flagged and non-null; the header count is taken from the list, so its
    // elements must not change while writing.
    if (Mission_info_list != null && __isset.mission_info_list) {
      field.Name = "mission_info_list";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Mission_info_list.Count));
        foreach (TMissionInfo _iter7 in Mission_info_list)
        {
          _iter7.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Mission_reward != null && __isset.mission_reward) {
      field.Name = "mission_reward";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Mission_reward.Count));
        foreach (MissionRewardMessage _iter8 in Mission_reward)
        {
          _iter8.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Written whenever flagged, even as 0; never setting it omits field 3.
    if (__isset.max_daily_finished_mission_num) {
      field.Name = "max_daily_finished_mission_num";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Max_daily_finished_mission_num);
      oprot.WriteFieldEnd();
    }
    // Terminates the struct so the reader's field loop can stop.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
