/*
 * Carries a room ID with two nested structs, table info and an opponent's player info, as Thrift
 * fields 1 to 3. Read creates a fresh BJTableInfo or BJPlayerInfo when the matching struct field
 * arrives and hands the protocol to its own Read, so nested decoding continues inside the same
 * stream; Write likewise delegates to the nested Write between field begin and end. Nested fields
 * are written only when both flagged and non-null.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJChallengeTableResponseMessage : TBase
{
  private long _roomId;
  private BJTableInfo _table;
  private BJPlayerInfo _opponent;

  [Serializable]
  public struct Isset {
    public bool roomId;
    public bool table;
    public bool opponent;
  }

  public BJChallengeTableResponseMessage() {
  }

  public long RoomId {
    get {
      return _roomId;
    }
    set {
      __isset.roomId = true;
      this._roomId = value;
    }
  }

  public BJTableInfo Table {
    get {
      return _table;
    }
    set {
      __isset.table = true;
      this._table = value;
    }
  }

  public BJPlayerInfo Opponent {
    get {
      return _opponent;
    }
    set {
      __isset.opponent = true;
      this._opponent = value;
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
          if (field.Type == TType.I64) {
            RoomId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            // A new instance is made on each arrival, so a repeated field 2 replaces the earlier
            // table rather than merging into it.
            Table = new BJTableInfo();
            Table.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            Opponent = new BJPlayerInfo();
            Opponent.Read(iprot);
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
    TStruct struc = new TStruct("BJChallengeTableResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.roomId) {
      field.Name = "roomId";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(RoomId);
      oprot.WriteFieldEnd();
    }
    // The null check matters because assigning null through Table still raises __isset.table, and
    // calling Write on a null reference would throw.
    if (Table != null && __isset.table) {
      field.Name = "table";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Table.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Opponent != null && __isset.opponent) {
      field.Name = "opponent";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      Opponent.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // The outer stop marker is written only after both nested structs have finished writing.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
