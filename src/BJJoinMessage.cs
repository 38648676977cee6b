/*
 * Requests a join with a BJGameType and a BJFromWhere value, each sent as a 32-bit integer under
 * Thrift fields 1 and 2. The setters raise __isset flags, Read casts incoming integers back to the
 * enums, and Write sends only the values that were assigned.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJJoinMessage : TBase
{
  private BJGameType _gameType;
  private BJFromWhere _fromWhere;

  [Serializable]
  public struct Isset {
    public bool gameType;
    public bool fromWhere;
  }

  public BJJoinMessage() {
  }

  public BJGameType GameType {
    get {
      return _gameType;
    }
    set {
      __isset.gameType = true;
      this._gameType = value;
    }
  }

  public BJFromWhere FromWhere {
    get {
      return _fromWhere;
    }
    set {
      __isset.fromWhere = true;
      this._fromWhere = value;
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
            // The cast from the wire integer does not check that the value names a BJGameType
            // member, so unrecognized numbers are kept as is.
            GameType = (BJGameType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            FromWhere = (BJFromWhere)iprot.ReadI32();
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
    TStruct struc = new TStruct("BJJoinMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Each enum is written as its underlying integer, so the numeric values of its members, not
    // their names, must agree on both ends.
    if (__isset.gameType) {
      field.Name = "gameType";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)GameType);
      oprot.WriteFieldEnd();
    }
    if (__isset.fromWhere) {
      field.Name = "fromWhere";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)FromWhere);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
