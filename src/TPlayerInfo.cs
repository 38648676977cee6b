/*
 * Carries a player's ID, name, level, bounty, state code, distance and an optional gang summary,
 * and reads and writes them over a Thrift protocol. Each setter flags its field in __isset. Read
 * assigns through the setters as fields arrive. Write emits flagged fields in ID order 1 to 7, and
 * Name and Gang_info must also be non-null. The gang summary is a nested TPlayerGangBrief that
 * frames and parses its own fields.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TPlayerInfo : TBase
{
  private long _id;
  private string _name;
  private int _level;
  private int _bounty;
  /// <summary>
  /// Typed by GameEnums.TPlayerState, but on the wire it is a plain 32-bit integer.
  /// </summary>
  private GameEnums.TPlayerState _state;
  private int _distance;
  private TPlayerGangBrief _gang_info;

  [Serializable]
  public struct Isset {
    public bool id;
    public bool name;
    public bool level;
    public bool bounty;
    public bool state;
    public bool distance;
    public bool gang_info;
  }

  public TPlayerInfo() {
  }

  public long Id {
    get {
      return _id;
    }
    set {
      __isset.id = true;
      this._id = value;
    }
  }

  public string Name {
    get {
      return _name;
    }
    set {
      __isset.name = true;
      this._name = value;
    }
  }

  public int Level {
    get {
      return _level;
    }
    set {
      __isset.level = true;
      this._level = value;
    }
  }

  public int Bounty {
    get {
      return _bounty;
    }
    set {
      __isset.bounty = true;
      this._bounty = value;
    }
  }

  public GameEnums.TPlayerState State {
    get {
      return _state;
    }
    set {
      __isset.state = true;
      this._state = value;
    }
  }

  public int Distance {
    get {
      return _distance;
    }
    set {
      __isset.distance = true;
      this._distance = value;
    }
  }

  public TPlayerGangBrief Gang_info {
    get {
      return _gang_info;
    }
    set {
      __isset.gang_info = true;
      this._gang_info = value;
    }
  }

  public Isset __isset;

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    // Reads until Stop. Unknown IDs, and known IDs with an unexpected wire type, go to
    // TProtocolUtil.Skip, which consumes the whole value so the stream stays aligned for the next
    // field.
    while (true)
    {
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I64) {
            Id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Bounty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // The cast accepts any 32-bit value, including ones with no named TPlayerState member, and
        // a later Write preserves it.
        case 5:
          if (field.Type == TType.I32) {
            State = (GameEnums.TPlayerState)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Distance = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          // A new TPlayerGangBrief is built for each occurrence. Its Read consumes through the
          // nested struct's own stop marker, and then ReadFieldEnd closes field 7 here.
          if (field.Type == TType.Struct) {
            Gang_info = new TPlayerGangBrief();
            Gang_info.Read(iprot);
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
    TStruct struc = new TStruct("TPlayerInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.id) {
      field.Name = "id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Id);
      oprot.WriteFieldEnd();
    }
    // A null Name is omitted even when flagged, so a reader cannot tell a null Name from an unset
    // one.
    if (Name != null && __isset.name) {
      field.Name = "name";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
    }
    // Level, Bounty and Distance are sent whenever flagged, even if 0. No range is checked on
    // either side.
    if (__isset.level) {
      field.Name = "level";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Level);
      oprot.WriteFieldEnd();
    }
    if (__isset.bounty) {
      field.Name = "bounty";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Bounty);
      oprot.WriteFieldEnd();
    }
    if (__isset.state) {
      field.Name = "state";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      // Written as the enum's integer value, mirroring the cast in Read.
      oprot.WriteI32((int)State);
      oprot.WriteFieldEnd();
    }
    if (__isset.distance) {
      field.Name = "distance";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Distance);
      oprot.WriteFieldEnd();
    }
    // Same null-and-flag guard as Name. The nested summary writes its own struct header and stop
    // marker inside field 7.
    if (Gang_info != null && __isset.gang_info) {
      field.Name = "gang_info";
      field.Type = TType.Struct;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      Gang_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
