/*
 * Holds one level-up condition, a condition-type enum and a 64-bit value, and serialises it over a
 * Thrift protocol. Instances are created in bulk by the list loop in TItemLevelUpConfig.Read and
 * written back by its Write. Presence is tracked by __isset: setters raise a flag and Write checks
 * it.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TItemLevelUpCondition : TBase
{
  private ITEM_LEVELUP_CONDITION_TYPE _cond_type;
  private long _value;

  [Serializable]
  public struct Isset {
    public bool cond_type;
    public bool value;
  }

  public TItemLevelUpCondition() {
  }

  public ITEM_LEVELUP_CONDITION_TYPE Cond_type {
    get {
      return _cond_type;
    }
    set {
      __isset.cond_type = true;
      this._cond_type = value;
    }
  }

  public long Value {
    get {
      return _value;
    }
    set {
      __isset.value = true;
      this._value = value;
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
            Cond_type = (ITEM_LEVELUP_CONDITION_TYPE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            // Only the I64 tag is accepted; a value sent as I32 is skipped, and Value keeps its
            // previous content.
            Value = iprot.ReadI64();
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

  /// <summary>
  /// Both fields are value types, so only the flags decide what is written. A Value of 0 is written
  /// when flagged and omitted when not.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TItemLevelUpCondition");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.cond_type) {
      field.Name = "cond_type";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Cond_type);
      oprot.WriteFieldEnd();
    }
    if (__isset.value) {
      field.Name = "value";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Value);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
