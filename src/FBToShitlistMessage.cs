/*
 * Carries a list of 64-bit IDs in facebook_friend_ids (field 1), in the same layout as
 * FBRequestListMessage and differing only in the struct name passed to WriteStructBegin. The
 * setter raises the __isset flag. Write sends the list only when it is flagged and non-null, and
 * Read rebuilds it element by element as i64 values.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class FBToShitlistMessage : TBase
{
  private List<long> _facebook_friend_ids;

  [Serializable]
  public struct Isset {
    public bool facebook_friend_ids;
  }

  public FBToShitlistMessage() {
  }

  public List<long> Facebook_friend_ids {
    get {
      return _facebook_friend_ids;
    }
    set {
      __isset.facebook_friend_ids = true;
      this._facebook_friend_ids = value;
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
          if (field.Type == TType.List) {
            {
              // A new list replaces any earlier one, so if field 1 appears twice in one input,
              // only the last list survives.
              Facebook_friend_ids = new List<long>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                long _elem3;
                _elem3 = iprot.ReadI64();
                Facebook_friend_ids.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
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
    TStruct struc = new TStruct("FBToShitlistMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Facebook_friend_ids != null && __isset.facebook_friend_ids) {
      field.Name = "facebook_friend_ids";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header is written with the element type I64 and the count at this moment; changing
        // the list during the loop would break the match between header and body.
        oprot.WriteListBegin(new TList(TType.I64, Facebook_friend_ids.Count));
        foreach (long _iter4 in Facebook_friend_ids)
        {
          oprot.WriteI64(_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
