/*
 * Represents one member's line in a gang robbery result and serialises it with a Thrift protocol.
 * Its wire layout matches the gang-level result item field for field, except that IDs 2 and 3
 * carry a player id and name instead of a gang id and name. Setters mark presence in __isset.
 * Write sends the marked fields in ID order and then a Stop, and Read loops until that Stop,
 * storing values back through the setters so the flags come out right.
 */
using System;
using System.Text;
using Thrift.Protocol;


[Serializable]
public class TGangRobberyResultMemberItem : TBase
{
  /// <summary>
  /// Defaults are 0 and null; presence is tracked only in __isset, never inferred from these
  /// values.
  /// </summary>
  private int _rank;
  private long _player_id;
  private string _player_name;
  private int _gold_bars;
  private int _win_count;
  private int _lose_count;
  
  /// <summary>
  /// A new instance has every flag false; only the setters below raise them.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool rank;
    public bool player_id;
    public bool player_name;
    public bool gold_bars;
    public bool win_count;
    public bool lose_count;
  }
  
  public TGangRobberyResultMemberItem() {
  }
  
  public int Rank {
    get {
      return _rank;
    }
    set {
      // Marking comes first, so even an assignment of the default value makes the field count as
      // present for Write.
      __isset.rank = true;
      this._rank = value;
    }
  }
  
  public long Player_id {
    get {
      return _player_id;
    }
    set {
      __isset.player_id = true;
      this._player_id = value;
    }
  }
  
  public string Player_name {
    get {
      return _player_name;
    }
    set {
      __isset.player_name = true;
      this._player_name = value;
    }
  }
  
  public int Gold_bars {
    get {
      return _gold_bars;
    }
    set {
      __isset.gold_bars = true;
      this._gold_bars = value;
    }
  }
  
  public int Win_count {
    get {
      return _win_count;
    }
    set {
      __isset.win_count = true;
      this._win_count = value;
    }
  }
  
  public int Lose_count {
    get {
      return _lose_count;
    }
    set {
      __isset.lose_count = true;
      this._lose_count = value;
    }
  }
  
  /// <summary>
  /// A public field, so a caller can clear a flag to keep Write from sending that field without
  /// touching the stored value.
  /// </summary>
  public Isset __isset;
  
  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      // Each iteration reads one field header; its Type and ID decide what follows.
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      // Field order on the wire does not matter, and a duplicate ID leaves the last value read.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            Rank = iprot.ReadI32();
          } else { 
            // A mismatched type, for example player_id sent as I32 instead of I64, is skipped
            // whole, so Player_id keeps its prior value and flag.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            Player_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Player_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Gold_bars = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Win_count = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Lose_count = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unrecognised IDs are skipped by type, which lets a sender include fields this class does
        // not know.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Called for every field, skipped or not, so the protocol's per-field bookkeeping stays
      // balanced.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }
  
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TGangRobberyResultMemberItem");
    oprot.WriteStructBegin(struc);
    // The same TField is reused for each block below, with all three of its members overwritten
    // each time.
    TField field = new TField();
    if (__isset.rank) {
      field.Name = "rank";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Rank);
      oprot.WriteFieldEnd();
    }
    if (__isset.player_id) {
      field.Name = "player_id";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Player_id);
      oprot.WriteFieldEnd();
    }
    // Both conditions are needed: a flagged but null name is omitted, so the receiver sees
    // player_name as absent.
    if (Player_name != null && __isset.player_name) {
      field.Name = "player_name";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Player_name);
      oprot.WriteFieldEnd();
    }
    if (__isset.gold_bars) {
      field.Name = "gold_bars";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Gold_bars);
      oprot.WriteFieldEnd();
    }
    if (__isset.win_count) {
      field.Name = "win_count";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Win_count);
      oprot.WriteFieldEnd();
    }
    if (__isset.lose_count) {
      field.Name = "lose_count";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Lose_count);
      oprot.WriteFieldEnd();
    }
    // Closes the field list; Read depends on this Stop to leave its loop.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }
  
  /// <summary>
  /// Shows stored values regardless of __isset, so a 0 here may mean either "set to 0" or "never
  /// set".
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("TGangRobberyResultMemberItem(");
    __sb.Append("Rank: ");
    __sb.Append(Rank);
    __sb.Append(",Player_id: ");
    __sb.Append(Player_id);
    __sb.Append(",Player_name: ");
    __sb.Append(Player_name);
    __sb.Append(",Gold_bars: ");
    __sb.Append(Gold_bars);
    __sb.Append(",Win_count: ");
    __sb.Append(Win_count);
    __sb.Append(",Lose_count: ");
    __sb.Append(Lose_count);
    __sb.Append(")");
    return __sb.ToString();
  }

}
