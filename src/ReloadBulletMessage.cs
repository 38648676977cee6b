/*
 * Carries a single 16-bit bullet count over a Thrift protocol. The setter flags the field, Write
 * sends it only when flagged, and Read takes it from field id 1 only when it is typed I16.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class ReloadBulletMessage : TBase
{
  private short _bullets_count;

  [Serializable]
  public struct Isset {
    public bool bullets_count;
  }

  public ReloadBulletMessage() {
  }

  public short Bullets_count {
    get {
      return _bullets_count;
    }
    set {
      __isset.bullets_count = true;
      this._bullets_count = value;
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
          // A count sent with a wider type such as I32 is skipped rather than narrowed, so
          // Bullets_count stays unset.
          if (field.Type == TType.I16) {
            Bullets_count = iprot.ReadI16();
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
    TStruct struc = new TStruct("ReloadBulletMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.bullets_count) {
      field.Name = "bullets_count";
      field.Type = TType.I16;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Because the value is a short, the count is limited to -32768 through 32767 on both sides.
      oprot.WriteI16(Bullets_count);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
