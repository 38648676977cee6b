/*
 * Pairs an effect-type enum with an opaque byte array of parameters and serialises both through a
 * Thrift protocol. It is the struct read and written as field 3 of TIndianItemLevel. Setters raise
 * __isset flags that Write checks, and the byte array must also be non-null.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TItemEffect : TBase
{
  private ITEM_EFFECT_TYPE _effect_type;
  private byte[] _effect_params;

  [Serializable]
  public struct Isset {
    public bool effect_type;
    public bool effect_params;
  }

  public TItemEffect() {
  }

  public ITEM_EFFECT_TYPE Effect_type {
    get {
      return _effect_type;
    }
    set {
      __isset.effect_type = true;
      this._effect_type = value;
    }
  }

  public byte[] Effect_params {
    get {
      return _effect_params;
    }
    set {
      __isset.effect_params = true;
      this._effect_params = value;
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
            // Cast without a range check, so an unnamed number is kept as it arrived.
            Effect_type = (ITEM_EFFECT_TYPE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // The byte array uses the String wire tag, which Thrift shares between binary and string
          // values. Its content is passed through here without interpretation.
          if (field.Type == TType.String) {
            Effect_params = iprot.ReadBinary();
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
    TStruct struc = new TStruct("TItemEffect");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.effect_type) {
      field.Name = "effect_type";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Effect_type);
      oprot.WriteFieldEnd();
    }
    // An empty array is still written, as a zero-length value, because only null is excluded.
    if (Effect_params != null && __isset.effect_params) {
      field.Name = "effect_params";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Effect_params);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
