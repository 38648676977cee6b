/*
 * Carries a competition-info reply as thirteen optional Thrift fields and moves it to and from a
 * TProtocol stream. Each property setter records the field as present in the public __isset
 * struct. Read assigns through those setters, so the flags show what arrived on the wire. Write
 * sends only flagged fields, in ascending ID order, and ends with a stop marker. Unknown IDs, and
 * known IDs carrying an unexpected wire type, are skipped rather than rejected. An instance of
 * this class is also nested as field 3 of GetCompetitionLadderResponseMessage and read and written
 * through the same two methods.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class GetCompetitionInfoResponseMessage : TBase
{
  /// <summary>
  /// Backing values only; presence is tracked separately in __isset, so a 0 or null here does not
  /// by itself mean the field is absent, and a set field may legitimately hold 0.
  /// </summary>
  private int _group_id;
  private string _league;
  private int _min_level;
  private int _max_level;
  private int _group_size;
  private int _rank;
  private int _score;
  /// <summary>
  /// Both times travel as Thrift doubles (field IDs 8 and 9); this class applies no unit, range or
  /// ordering check between start and end.
  /// </summary>
  private double _start_time;
  private double _end_time;
  private int _win_points;
  private int _lose_points;
  private string _bonus_title;
  private string _bonus_info;

  /// <summary>
  /// One flag per field, raised by the matching property setter; nothing in this class ever lowers
  /// a flag, so once set a field stays marked present for every later Write.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool group_id;
    public bool league;
    public bool min_level;
    public bool max_level;
    public bool group_size;
    public bool rank;
    public bool score;
    public bool start_time;
    public bool end_time;
    public bool win_points;
    public bool lose_points;
    public bool bonus_title;
    public bool bonus_info;
  }

  public GetCompetitionInfoResponseMessage() {
  }

  public int Group_id {
    get {
      return _group_id;
    }
    set {
      __isset.group_id = true;
      this._group_id = value;
    }
  }

  public string League {
    get {
      return _league;
    }
    set {
      __isset.league = true;
      this._league = value;
    }
  }

  public int Min_level {
    get {
      return _min_level;
    }
    set {
      __isset.min_level = true;
      this._min_level = value;
    }
  }

  public int Max_level {
    get {
      return _max_level;
    }
    set {
      __isset.max_level = true;
      this._max_level = value;
    }
  }

  public int Group_size {
    get {
      return _group_size;
    }
    set {
      __isset.group_size = true;
      this._group_size = value;
    }
  }

  public int Rank {
    get {
      return _rank;
    }
    set {
      __isset.rank = true;
      this._rank = value;
    }
  }

  public int Score {
    get {
      return _score;
    }
    set {
      __isset.score = true;
      this._score = value;
    }
  }

  public double Start_time {
    get {
      return _start_time;
    }
    set {
      __isset.start_time = true;
      this._start_time = value;
    }
  }

  public double End_time {
    get {
      return _end_time;
    }
    set {
      __isset.end_time = true;
      this._end_time = value;
    }
  }

  public int Win_points {
    get {
      return _win_points;
    }
    set {
      __isset.win_points = true;
      this._win_points = value;
    }
  }

  public int Lose_points {
    get {
      return _lose_points;
    }
    set {
      __isset.lose_points = true;
      this._lose_points = value;
    }
  }

  public string Bonus_title {
    get {
      return _bonus_title;
    }
    set {
      __isset.bonus_title = true;
      this._bonus_title = value;
    }
  }

  public string Bonus_info {
    get {
      return _bonus_info;
    }
    set {
      __isset.bonus_info = true;
      this._bonus_info = value;
    }
  }

  /// <summary>
  /// Public and mutable: a caller can lower a flag to drop a field from the next Write while
  /// keeping its value, or raise one to send a value that was never assigned.
  /// </summary>
  public Isset __isset;

  /// <summary>
  /// Fields may arrive in any order and are matched by numeric ID, not by name; any field missing
  /// from the stream keeps its previous value and flag, so reading into a reused instance merges
  /// with old data instead of replacing it.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      field = iprot.ReadFieldBegin();
      // The loop has no field count; only the stop marker ends it, so a stream that lacks one
      // keeps this method reading.
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          // The ID alone is not trusted: if ID 1 arrives with a type other than I32, its bytes are
          // skipped and Group_id and its flag stay unchanged.
          if (field.Type == TType.I32) {
            Group_id = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // String fields accept only the UTF8 wire type; any other type on IDs 2, 12 or 13 is
          // skipped the same way.
          if (field.Type == TType.UTF8) {
            League = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Min_level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Max_level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Group_size = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Rank = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            Score = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.Double) {
            Start_time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.Double) {
            End_time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.I32) {
            Win_points = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.I32) {
            Lose_points = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.UTF8) {
            Bonus_title = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.UTF8) {
            Bonus_info = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Skip consumes the whole value, nested containers included, so the stream stays aligned
        // on the next field header.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Called after every field, including skipped ones, to keep field begin and end calls
      // paired.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// One TField object is reused; its name, type and ID are overwritten before each
  /// WriteFieldBegin. IDs and types here must match the cases in Read, or the receiver will skip
  /// the field.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GetCompetitionInfoResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Numeric fields are written whenever flagged, whatever the value: setting Rank = 0 sends 0,
    // while never setting Rank omits field 6 entirely.
    if (__isset.group_id) {
      field.Name = "group_id";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Group_id);
      oprot.WriteFieldEnd();
    }
    // Strings need the flag and a non-null value, so assigning League = null raises the flag yet
    // still leaves field 2 out of the output.
    if (League != null && __isset.league) {
      field.Name = "league";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(League);
      oprot.WriteFieldEnd();
    }
    if (__isset.min_level) {
      field.Name = "min_level";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Min_level);
      oprot.WriteFieldEnd();
    }
    if (__isset.max_level) {
      field.Name = "max_level";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Max_level);
      oprot.WriteFieldEnd();
    }
    if (__isset.group_size) {
      field.Name = "group_size";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Group_size);
      oprot.WriteFieldEnd();
    }
    if (__isset.rank) {
      field.Name = "rank";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Rank);
      oprot.WriteFieldEnd();
    }
    if (__isset.score) {
      field.Name = "score";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Score);
      oprot.WriteFieldEnd();
    }
    if (__isset.start_time) {
      field.Name = "start_time";
      field.Type = TType.Double;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Start_time);
      oprot.WriteFieldEnd();
    }
    if (__isset.end_time) {
      field.Name = "end_time";
      field.Type = TType.Double;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(End_time);
      oprot.WriteFieldEnd();
    }
    if (__isset.win_points) {
      field.Name = "win_points";
      field.Type = TType.I32;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Win_points);
      oprot.WriteFieldEnd();
    }
    if (__isset.lose_points) {
      field.Name = "lose_points";
      field.Type = TType.I32;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Lose_points);
      oprot.WriteFieldEnd();
    }
    if (Bonus_title != null && __isset.bonus_title) {
      field.Name = "bonus_title";
      field.Type = TType.UTF8;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Bonus_title);
      oprot.WriteFieldEnd();
    }
    if (Bonus_info != null && __isset.bonus_info) {
      field.Name = "bonus_info";
      field.Type = TType.UTF8;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Bonus_info);
      oprot.WriteFieldEnd();
    }
    // Required terminator: the reader's loop ends only when it sees this stop marker.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
