/*
 * Carries a duel result code and the winner's 64-bit ID, and moves them to and from a Thrift
 * protocol stream. Setters flag each field in __isset. Read restores the fields through those
 * setters, and Write emits each field only when its flag is set.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class DuelFinishMessage : TBase
{
  private DUEL_RESULT_CODE _result;
  private long _winner_id;

  [Serializable]
  public struct Isset {
    public bool result;
    public bool winner_id;
  }

  public DuelFinishMessage() {
  }

  public DUEL_RESULT_CODE Result {
    get {
      return _result;
    }
    set {
      __isset.result = true;
      this._result = value;
    }
  }

  public long Winner_id {
    get {
      return _winner_id;
    }
    set {
      __isset.winner_id = true;
      this._winner_id = value;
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
            // The result is cast from an integer without checking that it names a defined
            // DUEL_RESULT_CODE member.
            Result = (DUEL_RESULT_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            // A winner ID is taken only with the I64 wire type. Any other type is skipped and
            // leaves Winner_id unflagged.
            Winner_id = iprot.ReadI64();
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
    TStruct struc = new TStruct("DuelFinishMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Both fields are value types, so the flags alone decide what is sent. A winner ID of 0 goes
    // out once assigned, but is omitted if never set.
    if (__isset.result) {
      field.Name = "result";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Result);
      oprot.WriteFieldEnd();
    }
    if (__isset.winner_id) {
      field.Name = "winner_id";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Winner_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
