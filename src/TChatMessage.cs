/*
 * Holds a chat message's creator name and content and converts it to and from a Thrift protocol
 * stream. Each property setter also raises its flag in __isset, so Read, which assigns through the
 * setters, marks every field it decodes. Write then emits only the fields that are both flagged
 * and non-null. Callers fill the properties, or call Read on a fresh instance, before calling
 * Write.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TChatMessage : TBase
{
  private string _creator_name;
  private string _content;

  /// <summary>
  /// One flag per field; a flag set to true with a null string still leaves that field out of
  /// Write.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool creator_name;
    public bool content;
  }

  public TChatMessage() {
  }

  public string Creator_name {
    get {
      return _creator_name;
    }
    set {
      __isset.creator_name = true;
      this._creator_name = value;
    }
  }

  public string Content {
    get {
      return _content;
    }
    set {
      __isset.content = true;
      this._content = value;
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
      // The Stop marker ends the struct; fields may arrive in any order because they are matched
      // by ID, not position.
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.UTF8) {
            Creator_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Content = iprot.ReadString();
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
    TStruct struc = new TStruct("TChatMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Creator_name != null && __isset.creator_name) {
      field.Name = "creator_name";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Creator_name);
      oprot.WriteFieldEnd();
    }
    if (Content != null && __isset.content) {
      field.Name = "content";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Content);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
