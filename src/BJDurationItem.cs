/*
 * Carries a string slug and two 32-bit values, chips and expire_time, across a Thrift protocol
 * under field IDs 1, 2 and 3. Each setter records presence in __isset, Read assigns through those
 * setters, and Write sends a field only when its flag is raised.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJDurationItem : TBase
{
  private string _slug;
  private int _chips;
  private int _expire_time;

  [Serializable]
  public struct Isset {
    public bool slug;
    public bool chips;
    public bool expire_time;
  }

  public BJDurationItem() {
  }

  public string Slug {
    get {
      return _slug;
    }
    set {
      __isset.slug = true;
      this._slug = value;
    }
  }

  public int Chips {
    get {
      return _chips;
    }
    set {
      __isset.chips = true;
      this._chips = value;
    }
  }

  public int Expire_time {
    get {
      return _expire_time;
    }
    set {
      __isset.expire_time = true;
      this._expire_time = value;
    }
  }

  public Isset __isset;

  /// <summary>
  /// Loops over incoming fields until the Stop marker. An ID whose wire type does not match, or any
  /// ID other than 1 to 3, is skipped, so peers with extra fields can still be read. Fields absent
  /// from the input keep whatever value and flag the instance already had.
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
          if (field.Type == TType.UTF8) {
            Slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Chips = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Expire_time = iprot.ReadI32();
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
    TStruct struc = new TStruct("BJDurationItem");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // The slug needs both the flag and a non-null value, so assigning null to Slug leaves the
    // field out of the output.
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    if (__isset.chips) {
      field.Name = "chips";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Chips);
      oprot.WriteFieldEnd();
    }
    if (__isset.expire_time) {
      field.Name = "expire_time";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Expire_time);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
