/*
 * Carries a game id (field 1, I64), a player id (field 2, I64), a string Slug (field 3) and an I32
 * Left_time (field 4) as a Thrift struct. Setters mark presence in __isset. Read fills fields in
 * whatever order they arrive and skips unknown or mistyped ones. Write emits the flagged fields in
 * ID order, then the stop marker.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJUpdateDurationItemMessage : TBase
{
  private long _gameId;
  private long _player_id;
  private string _slug;
  private int _left_time;

  [Serializable]
  public struct Isset {
    public bool gameId;
    public bool player_id;
    public bool slug;
    public bool left_time;
  }

  public BJUpdateDurationItemMessage() {
  }

  public long GameId {
    get {
      return _gameId;
    }
    set {
      __isset.gameId = true;
      this._gameId = value;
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

  public string Slug {
    get {
      return _slug;
    }
    set {
      __isset.slug = true;
      this._slug = value;
    }
  }

  public int Left_time {
    get {
      return _left_time;
    }
    set {
      __isset.left_time = true;
      this._left_time = value;
    }
  }

  /// <summary>
  /// The value fields rely only on these flags. The string field also needs a non-null value before
  /// Write will send it.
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
          if (field.Type == TType.I64) {
            GameId = iprot.ReadI64();
          } else { 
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
          // Field 3 is read only when tagged TType.UTF8. Any other tag is skipped, leaving Slug
          // and its flag unchanged.
          if (field.Type == TType.UTF8) {
            Slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Left_time = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // ReadFieldEnd runs after every field, skipped or not, so each ReadFieldBegin is matched.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("BJUpdateDurationItemMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.gameId) {
      field.Name = "gameId";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(GameId);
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
    // Setting Slug to null still flags it, yet this check omits it, so a reader sees the field as
    // absent rather than null. An empty string is non-null and is written.
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    if (__isset.left_time) {
      field.Name = "left_time";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Left_time);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
