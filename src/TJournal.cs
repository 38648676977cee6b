/*
 * Holds a two-field record, a string and a double, and moves it to and from a Thrift protocol
 * stream. Each property setter raises the matching flag in __isset, Read fills the properties
 * through those setters, and Write emits only flagged fields, so a field never assigned is left
 * out of the output rather than written as a default.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TJournal : TBase
{
  private string _desc;
  private double _timestamp;

  [Serializable]
  public struct Isset {
    public bool desc;
    public bool timestamp;
  }

  public TJournal() {
  }

  public string Desc {
    get {
      return _desc;
    }
    set {
      // Assigning null still raises the flag, but Write leaves the field out anyway because it
      // also requires a non-null value.
      __isset.desc = true;
      this._desc = value;
    }
  }

  public double Timestamp {
    get {
      return _timestamp;
    }
    set {
      __isset.timestamp = true;
      this._timestamp = value;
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
          if (field.Type == TType.UTF8) {
            Desc = iprot.ReadString();
          } else { 
            // A field with ID 1 but a different wire type is skipped, leaving Desc and its flag as
            // they were.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Double) {
            Timestamp = iprot.ReadDouble();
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
    TStruct struc = new TStruct("TJournal");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Desc != null && __isset.desc) {
      field.Name = "desc";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc);
      oprot.WriteFieldEnd();
    }
    if (__isset.timestamp) {
      field.Name = "timestamp";
      field.Type = TType.Double;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Timestamp);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
