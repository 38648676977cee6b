/*
 * Response struct with a GENERIC_CODE result as field 1 (sent as I32), a 64-bit player_id as field
 * 2 and a nested TPlayerInfo as field 3. Read hands field 3 to TPlayerInfo.Read on the same
 * protocol, so the nested struct's fields and its Stop marker are consumed before the outer loop
 * calls ReadFieldEnd. Write mirrors this: it emits each field only when flagged, and the nested
 * struct only when it is also non-null.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class ShitlistAddPlayerResponseMessage : TBase
{
  private GENERIC_CODE _code;
  private long _player_id;
  /// <summary>
  /// Reference field; it can be null even while its flag is set, for example after assigning null
  /// to Shitlist_player.
  /// </summary>
  private TPlayerInfo _shitlist_player;

  [Serializable]
  public struct Isset {
    public bool code;
    public bool player_id;
    public bool shitlist_player;
  }

  public ShitlistAddPlayerResponseMessage() {
  }

  public GENERIC_CODE Code {
    get {
      return _code;
    }
    set {
      __isset.code = true;
      this._code = value;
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

  public TPlayerInfo Shitlist_player {
    get {
      return _shitlist_player;
    }
    set {
      __isset.shitlist_player = true;
      this._shitlist_player = value;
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
            // The enum is read as a raw int and cast without checking that it names a defined
            // code.
            Code = (GENERIC_CODE)iprot.ReadI32();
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
          if (field.Type == TType.Struct) {
            // A new TPlayerInfo is created for every field 3 that is seen, so if the field repeats
            // only the last one is kept.
            Shitlist_player = new TPlayerInfo();
            Shitlist_player.Read(iprot);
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
    TStruct struc = new TStruct("ShitlistAddPlayerResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.code) {
      field.Name = "code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Code);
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
    // The null check guards the nested Write call; a player that is flagged but null is simply
    // left out.
    if (Shitlist_player != null && __isset.shitlist_player) {
      field.Name = "shitlist_player";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      Shitlist_player.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
