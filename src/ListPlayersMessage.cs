/*
 * Thrift request combining a 32-bit version number (field 1) with an optional nested
 * GetBoardPlayersBriefMessage (field 2). Setters raise presence flags that Write checks before
 * emitting a field. The nested message is decoded and encoded by delegating to its own Read and
 * Write, so its wire layout is defined by that type. A mismatched wire type under either id is
 * skipped rather than failing.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class ListPlayersMessage : TBase
{
  private int _version;
  private GetBoardPlayersBriefMessage _board_message;

  [Serializable]
  public struct Isset {
    public bool version;
    public bool board_message;
  }

  public ListPlayersMessage() {
  }

  public int Version {
    get {
      return _version;
    }
    set {
      __isset.version = true;
      this._version = value;
    }
  }

  /// <summary>
  /// Keeps the reference passed in; any later change the caller makes to that object appears in the
  /// next Write.
  /// </summary>
  public GetBoardPlayersBriefMessage Board_message {
    get {
      return _board_message;
    }
    set {
      __isset.board_message = true;
      this._board_message = value;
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
            Version = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            // A new nested instance is created and fills itself from the stream, consuming
            // everything up to its own stop marker.
            Board_message = new GetBoardPlayersBriefMessage();
            Board_message.Read(iprot);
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
    TStruct struc = new TStruct("ListPlayersMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.version) {
      field.Name = "version";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Version);
      oprot.WriteFieldEnd();
    }
    // Requires a non-null instance as well as the flag, because writing the body calls a method on
    // the instance.
    if (Board_message != null && __isset.board_message) {
      field.Name = "board_message";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // The nested struct writes its own framing and stop marker between this field's begin and
      // end.
      Board_message.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
