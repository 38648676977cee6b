/*
 * Answers a join with a 64-bit chip count, a BJTutorialLevel and an opaque byte array of server
 * settings, as Thrift fields 1 to 3. Setters raise __isset flags, and Read decodes each field
 * through them. Write emits the scalars when flagged and the byte array only when flagged and
 * non-null.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJJoinResponseMessage : TBase
{
  private long _chips;
  private BJTutorialLevel _tutorialLevel;
  private byte[] _serverSettings;

  [Serializable]
  public struct Isset {
    public bool chips;
    public bool tutorialLevel;
    public bool serverSettings;
  }

  public BJJoinResponseMessage() {
  }

  public long Chips {
    get {
      return _chips;
    }
    set {
      __isset.chips = true;
      this._chips = value;
    }
  }

  public BJTutorialLevel TutorialLevel {
    get {
      return _tutorialLevel;
    }
    set {
      __isset.tutorialLevel = true;
      this._tutorialLevel = value;
    }
  }

  public byte[] ServerSettings {
    get {
      return _serverSettings;
    }
    set {
      __isset.serverSettings = true;
      this._serverSettings = value;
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
            Chips = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // The tutorial level is cast from a raw integer with no range check.
            TutorialLevel = (BJTutorialLevel)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // Binary data travels under the Thrift String wire type, so the check is for String and
          // the bytes are read with ReadBinary rather than as text.
          if (field.Type == TType.String) {
            ServerSettings = iprot.ReadBinary();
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
    TStruct struc = new TStruct("BJJoinResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.chips) {
      field.Name = "chips";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Chips);
      oprot.WriteFieldEnd();
    }
    if (__isset.tutorialLevel) {
      field.Name = "tutorialLevel";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)TutorialLevel);
      oprot.WriteFieldEnd();
    }
    // An assigned empty array is still written as zero-length binary; only a null or unassigned
    // property omits the field.
    if (ServerSettings != null && __isset.serverSettings) {
      field.Name = "serverSettings";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(ServerSettings);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
