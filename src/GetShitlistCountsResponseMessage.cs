/*
 * Thrift response struct holding two 32-bit counts, Shitlist_nearby and Shitlist_back. Setters
 * raise the matching __isset flags. Read assigns only fields that arrive with the I32 type, and
 * Write sends only flagged fields. Since the getters return 0 for unset fields, only __isset
 * separates a received 0 from a missing count.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class GetShitlistCountsResponseMessage : TBase
{
  private int _shitlist_nearby;
  private int _shitlist_back;

  [Serializable]
  public struct Isset {
    public bool shitlist_nearby;
    public bool shitlist_back;
  }

  public GetShitlistCountsResponseMessage() {
  }

  public int Shitlist_nearby {
    get {
      return _shitlist_nearby;
    }
    set {
      __isset.shitlist_nearby = true;
      this._shitlist_nearby = value;
    }
  }

  public int Shitlist_back {
    get {
      return _shitlist_back;
    }
    set {
      __isset.shitlist_back = true;
      this._shitlist_back = value;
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
          // A field 1 of any other type is skipped, so the count stays 0 and unflagged on a new
          // instance.
          if (field.Type == TType.I32) {
            Shitlist_nearby = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Shitlist_back = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // IDs other than 1 and 2 are skipped, so added fields do not break parsing.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GetShitlistCountsResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // No null check is needed for ints. A count set to 0 is still written once flagged.
    if (__isset.shitlist_nearby) {
      field.Name = "shitlist_nearby";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Shitlist_nearby);
      oprot.WriteFieldEnd();
    }
    if (__isset.shitlist_back) {
      field.Name = "shitlist_back";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Shitlist_back);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
