/*
 * Holds a competition ladder reply: a list of TLadderInfo entries, a map from int keys to
 * TCompetitionReward, and the current competition info as a nested
 * GetCompetitionInfoResponseMessage. Read builds fresh containers and hands each element to that
 * element's own Read, so the stream is consumed in one pass. Write emits a container header with
 * its element count and then each element's own Write. Presence follows the same __isset rule as
 * the other messages: setters raise flags, and reference fields are written only when flagged and
 * non-null.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class GetCompetitionLadderResponseMessage : TBase
{
  private List<TLadderInfo> _ladder;
  private Dictionary<int, TCompetitionReward> _rewards;
  private GetCompetitionInfoResponseMessage _current_comp_info;

  [Serializable]
  public struct Isset {
    public bool ladder;
    public bool rewards;
    public bool current_comp_info;
  }

  public GetCompetitionLadderResponseMessage() {
  }

  public List<TLadderInfo> Ladder {
    get {
      return _ladder;
    }
    set {
      __isset.ladder = true;
      this._ladder = value;
    }
  }

  public Dictionary<int, TCompetitionReward> Rewards {
    get {
      return _rewards;
    }
    set {
      __isset.rewards = true;
      this._rewards = value;
    }
  }

  public GetCompetitionInfoResponseMessage Current_comp_info {
    get {
      return _current_comp_info;
    }
    set {
      __isset.current_comp_info = true;
      this._current_comp_info = value;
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
          if (field.Type == TType.List) {
            {
              // Each time field 1 is read a new list replaces the old one, so entries are never
              // appended to an earlier list; the loop runs exactly the count from the list header.
              Ladder = new List<TLadderInfo>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TLadderInfo _elem3;
                _elem3 = new TLadderInfo();
                _elem3.Read(iprot);
                Ladder.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Map) {
            {
              // A fresh dictionary replaces any earlier one; with a header count of 0 the result
              // is an empty, non-null map with its flag raised, unlike an absent field, which
              // leaves Rewards null.
              Rewards = new Dictionary<int, TCompetitionReward>();
              TMap _map4 = iprot.ReadMapBegin();
              for( int _i5 = 0; _i5 < _map4.Count; ++_i5)
              {
                int _key6;
                TCompetitionReward _val7;
                _key6 = iprot.ReadI32();
                _val7 = new TCompetitionReward();
                _val7.Read(iprot);
                // Indexer assignment lets a repeated key overwrite quietly: keys 3 then 3 leave
                // one entry holding the second reward, so the map can end up smaller than the
                // header count.
                Rewards[_key6] = _val7;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            // A new instance starts with all flags clear, so after its Read the nested flags
            // reflect only what this stream carried; the nested Read consumes through its own stop
            // marker.
            Current_comp_info = new GetCompetitionInfoResponseMessage();
            Current_comp_info.Read(iprot);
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
    TStruct struc = new TStruct("GetCompetitionLadderResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Ladder != null && __isset.ladder) {
      field.Name = "ladder";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header count is taken from the list before the elements, so the loop must write
        // exactly that many structs for the receiver's counted loop to stay aligned.
        oprot.WriteListBegin(new TList(TType.Struct, Ladder.Count));
        foreach (TLadderInfo _iter8 in Ladder)
        {
          _iter8.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Rewards != null && __isset.rewards) {
      field.Name = "rewards";
      field.Type = TType.Map;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Rewards.Count));
        // Keys are written in whatever order the dictionary enumerates them; readers rebuild a map
        // and should not rely on entry order.
        foreach (int _iter9 in Rewards.Keys)
        {
          oprot.WriteI32(_iter9);
          Rewards[_iter9].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Current_comp_info != null && __isset.current_comp_info) {
      field.Name = "current_comp_info";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      Current_comp_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
