/*
 * Request struct holding a 64-bit player_id as field 1 and an int hn_id as field 2. Each setter
 * records presence in __isset. Read decodes the fields in whatever order they arrive until the
 * Stop marker, and Write emits them in id order, each only when its flag is set.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class ShitlistAddPlayerMessage : TBase
{
  /// <summary>
  /// Stays 0 until it is assigned or read; only __isset.player_id tells whether a 0 was actually
  /// sent.
  /// </summary>
  private long _player_id;
  private int _hn_id;

  [Serializable]
  public struct Isset {
    public bool player_id;
    public bool hn_id;
  }

  public ShitlistAddPlayerMessage() {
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

  public int Hn_id {
    get {
      return _hn_id;
    }
    set {
      __isset.hn_id = true;
      this._hn_id = value;
    }
  }

  public Isset __isset;

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      // Fields may arrive in any order or be missing. A missing field keeps its earlier value and
      // flag.
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I64) {
            Player_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Hn_id = iprot.ReadI32();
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
    TStruct struc = new TStruct("ShitlistAddPlayerMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Each field is handled on its own, so setting only Hn_id produces a struct that holds field 2
    // alone.
    if (__isset.player_id) {
      field.Name = "player_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Player_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.hn_id) {
      field.Name = "hn_id";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Hn_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
