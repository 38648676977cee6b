/*
 * Records one player's application: the player's 64-bit ID, name and application time, and encodes
 * or decodes it as a Thrift struct with field IDs 1 to 3. Setters raise the matching __isset
 * flags, and Read assigns through them. Write sends Player_id and Apply_time whenever flagged, and
 * Player_name only when flagged and non-null.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TGangApplication : TBase
{
  private long _player_id;
  private string _player_name;
  private double _apply_time;

  [Serializable]
  public struct Isset {
    public bool player_id;
    public bool player_name;
    public bool apply_time;
  }

  public TGangApplication() {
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

  /// <summary>
  /// Stored and sent as a double; nothing here sets or checks its unit or range.
  /// </summary>
  public double Apply_time {
    get {
      return _apply_time;
    }
    set {
      __isset.apply_time = true;
      this._apply_time = value;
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
          // Only an I64-typed field 1 is accepted; an I32 under the same ID is skipped, not
          // widened, and Player_id keeps its prior value.
          if (field.Type == TType.I64) {
            Player_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Player_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Double) {
            Apply_time = iprot.ReadDouble();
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
    TStruct struc = new TStruct("TGangApplication");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Example: an application with only Player_id = 42 assigned is written as field 1 followed by
    // the stop marker.
    if (__isset.player_id) {
      field.Name = "player_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Player_id);
      oprot.WriteFieldEnd();
    }
    // An empty name is non-null and is written; only a null or unflagged name is left out.
    if (Player_name != null && __isset.player_name) {
      field.Name = "player_name";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Player_name);
      oprot.WriteFieldEnd();
    }
    if (__isset.apply_time) {
      field.Name = "apply_time";
      field.Type = TType.Double;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Apply_time);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
