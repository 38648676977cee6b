/*
 * Carries one BJTutorialLevel as a 32-bit integer under Thrift field ID 1; the Level setter raises
 * the presence flag that Write checks before emitting it.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJFinishTutorialLevelMessage : TBase
{
  private BJTutorialLevel _level;

  [Serializable]
  public struct Isset {
    public bool level;
  }

  public BJFinishTutorialLevelMessage() {
  }

  public BJTutorialLevel Level {
    get {
      return _level;
    }
    set {
      __isset.level = true;
      this._level = value;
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
            // Any integer is cast to BJTutorialLevel without a range check, so unknown levels pass
            // through unchanged.
            Level = (BJTutorialLevel)iprot.ReadI32();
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
    TStruct struc = new TStruct("BJFinishTutorialLevelMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // When Level was never assigned, only the Stop marker is written, so the receiver sees a
    // message with no level at all rather than level 0.
    if (__isset.level) {
      field.Name = "level";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Level);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
