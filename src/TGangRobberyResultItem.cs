/*
 * Holds one ranked row of a gang robbery result and converts it to and from a Thrift protocol
 * stream. Every property setter records in __isset that its field was assigned. Write emits only
 * flagged fields, so a zero is sent when assigned and left out when never touched. Read goes
 * through the same setters, so an object read from the wire writes back with the same fields
 * present.
 */
using System;
using System.Text;
using Thrift.Protocol;


[Serializable]
public class TGangRobberyResultItem : TBase
{
  /// <summary>
  /// These start as 0 or null, and the value alone cannot tell an unset field from one set to its
  /// default; the flags in Isset make that distinction.
  /// </summary>
  private int _rank;
  private long _gang_id;
  private string _gang_name;
  private int _gold_bars;
  private int _win_count;
  private int _lose_count;
  
  /// <summary>
  /// One flag per field, all false on a new instance because the struct starts at its default
  /// value; the shown code raises flags but never lowers them.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool rank;
    public bool gang_id;
    public bool gang_name;
    public bool gold_bars;
    public bool win_count;
    public bool lose_count;
  }
  
  public TGangRobberyResultItem() {
  }
  
  public int Rank {
    get {
      return _rank;
    }
    set {
      // The flag is raised on any assignment, including 0, so setting Rank = 0 still makes Write
      // emit field 1.
      __isset.rank = true;
      this._rank = value;
    }
  }
  
  public long Gang_id {
    get {
      return _gang_id;
    }
    set {
      __isset.gang_id = true;
      this._gang_id = value;
    }
  }
  
  public string Gang_name {
    get {
      return _gang_name;
    }
    set {
      __isset.gang_name = true;
      this._gang_name = value;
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
  /// Write consults these flags, not the property values, to decide which fields to send.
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
      // Dispatch is by field ID, not position, so fields may arrive in any order, and a repeated
      // ID overwrites the earlier value.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            Rank = iprot.ReadI32();
          } else { 
            // A known ID with an unexpected wire type is consumed and dropped, leaving the
            // property and its flag unchanged and the stream aligned on the next field.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            Gang_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Gang_name = iprot.ReadString();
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
        // Unknown IDs are consumed and discarded, so a sender with extra fields does not derail
        // this reader.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }
  
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TGangRobberyResultItem");
    oprot.WriteStructBegin(struc);
    // One TField is refilled for each field in turn, so every block must set Name, Type and ID
    // before WriteFieldBegin.
    TField field = new TField();
    if (__isset.rank) {
      field.Name = "rank";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Rank);
      oprot.WriteFieldEnd();
    }
    if (__isset.gang_id) {
      field.Name = "gang_id";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Gang_id);
      oprot.WriteFieldEnd();
    }
    // A null name is left out even when flagged, so a reader of this output sees gang_name as
    // unset.
    if (Gang_name != null && __isset.gang_name) {
      field.Name = "gang_name";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Gang_name);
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
    // This marker ends the loop in Read; without it a reader would treat the next bytes as another
    // field header.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }
  
  /// <summary>
  /// Prints every property whether or not it was set, so unset numbers show as 0 and an unset name
  /// as empty.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("TGangRobberyResultItem(");
    __sb.Append("Rank: ");
    __sb.Append(Rank);
    __sb.Append(",Gang_id: ");
    __sb.Append(Gang_id);
    __sb.Append(",Gang_name: ");
    __sb.Append(Gang_name);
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
