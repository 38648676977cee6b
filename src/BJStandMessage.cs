/*
 * Carries one 64-bit game id as Thrift field 1. Setting GameId marks it present in __isset. Write
 * emits the field only when that flag is set. Read assigns through the same property, so a decoded
 * message re-encodes exactly the fields it received.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJStandMessage : TBase
{
  private long _gameId;

  [Serializable]
  public struct Isset {
    public bool gameId;
  }

  public BJStandMessage() {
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

  /// <summary>
  /// Presence flags start all false. Clearing gameId here drops the field from Write while GameId
  /// keeps its value.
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
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("BJStandMessage");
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
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
