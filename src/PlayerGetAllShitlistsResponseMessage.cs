/*
 * Returns the Shitlists data as one raw byte array in field 1 of a Thrift struct; Read fills it
 * with ReadBinary and Write sends it with WriteBinary, both under the String wire type.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class PlayerGetAllShitlistsResponseMessage : TBase
{
  private byte[] _shitlists;

  [Serializable]
  public struct Isset {
    public bool shitlists;
  }

  public PlayerGetAllShitlistsResponseMessage() {
  }

  /// <summary>
  /// The array reference is stored as given, so later edits to the caller's array show up in what
  /// Write sends.
  /// </summary>
  public byte[] Shitlists {
    get {
      return _shitlists;
    }
    set {
      __isset.shitlists = true;
      this._shitlists = value;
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
          // Only a field 1 typed String is read as binary; other types are skipped.
          if (field.Type == TType.String) {
            Shitlists = iprot.ReadBinary();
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
    TStruct struc = new TStruct("PlayerGetAllShitlistsResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A null array is left out even when flagged.
    if (Shitlists != null && __isset.shitlists) {
      field.Name = "shitlists";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Shitlists);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
