/*
 * Holds one invitation record of five scalar fields and converts it to and from a Thrift protocol
 * stream. Every property setter also raises the matching flag in __isset, and Write checks those
 * flags so that only assigned fields go on the wire. Read assigns through the same setters, so
 * after a round trip the flag of every received field is raised. Fields are matched on the wire by
 * numeric ID 1 to 5, not by name, so those IDs must stay fixed for both peers to agree.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TGangInvitation : TBase
{
  private long _gang_id;
  private string _gang_name;
  private long _inviter_id;
  private string _inviter_name;
  private double _invite_time;

  /// <summary>
  /// One flag per field, all false on construction; a flag goes true on the first assignment, and
  /// nothing in this class ever lowers it again.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool gang_id;
    public bool gang_name;
    public bool inviter_id;
    public bool inviter_name;
    public bool invite_time;
  }

  public TGangInvitation() {
  }

  public long Gang_id {
    get {
      return _gang_id;
    }
    set {
      __isset.gang_id = true;
      this._gang_id = value;
    }
  }

  public string Gang_name {
    get {
      return _gang_name;
    }
    set {
      __isset.gang_name = true;
      this._gang_name = value;
    }
  }

  public long Inviter_id {
    get {
      return _inviter_id;
    }
    set {
      __isset.inviter_id = true;
      this._inviter_id = value;
    }
  }

  public string Inviter_name {
    get {
      return _inviter_name;
    }
    set {
      __isset.inviter_name = true;
      this._inviter_name = value;
    }
  }

  public double Invite_time {
    get {
      return _invite_time;
    }
    set {
      __isset.invite_time = true;
      this._invite_time = value;
    }
  }

  /// <summary>
  /// Public and mutable, so a caller can clear a flag to leave that field out of the next Write
  /// without changing the stored value.
  /// </summary>
  public Isset __isset;

  /// <summary>
  /// Reads fields until the Stop marker. A known ID with the wrong wire type, or an unknown ID, is
  /// skipped so the stream stays aligned. Fields absent from the stream keep whatever value and
  /// flag this instance already had.
  /// </summary>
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
            Gang_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Gang_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I64) {
            Inviter_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.UTF8) {
            Inviter_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Double) {
            Invite_time = iprot.ReadDouble();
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
  /// Writes set fields in ascending ID order. String fields also need a non-null value, so a
  /// Gang_name set to null is omitted rather than written.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TGangInvitation");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.gang_id) {
      field.Name = "gang_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Gang_id);
      oprot.WriteFieldEnd();
    }
    if (Gang_name != null && __isset.gang_name) {
      field.Name = "gang_name";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Gang_name);
      oprot.WriteFieldEnd();
    }
    if (__isset.inviter_id) {
      field.Name = "inviter_id";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Inviter_id);
      oprot.WriteFieldEnd();
    }
    if (Inviter_name != null && __isset.inviter_name) {
      field.Name = "inviter_name";
      field.Type = TType.UTF8;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Inviter_name);
      oprot.WriteFieldEnd();
    }
    if (__isset.invite_time) {
      field.Name = "invite_time";
      field.Type = TType.Double;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Invite_time);
      oprot.WriteFieldEnd();
    }
    // The Stop marker is what ends the reader's loop; without it a reader would carry on into
    // whatever data follows.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
