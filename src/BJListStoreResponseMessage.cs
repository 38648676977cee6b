/*
 * Holds a list of BJDurationItem entries and transfers it over a Thrift protocol as field 1 of
 * list type. Assigning Duration_items sets its isset flag, and Write emits the list only when that
 * flag is set and the list is not null. Read creates a new list and fills it by letting each
 * BJDurationItem read itself in order.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class BJListStoreResponseMessage : TBase
{
  private List<BJDurationItem> _duration_items;

  [Serializable]
  public struct Isset {
    public bool duration_items;
  }

  public BJListStoreResponseMessage() {
  }

  public List<BJDurationItem> Duration_items {
    get {
      return _duration_items;
    }
    set {
      __isset.duration_items = true;
      this._duration_items = value;
    }
  }

  /// <summary>
  /// Tracks whether Duration_items was assigned; Write needs both this flag and a non-null list
  /// before sending field 1.
  /// </summary>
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
          // A field 1 sent with any type other than list is skipped, so Duration_items stays null
          // and unflagged.
          if (field.Type == TType.List) {
            {
              // Assigning through the property marks the field present before any element is read,
              // so a zero-count list still comes back out as an empty list.
              Duration_items = new List<BJDurationItem>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                BJDurationItem _elem3;
                _elem3 = new BJDurationItem();
                _elem3.Read(iprot);
                Duration_items.Add(_elem3);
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
    TStruct struc = new TStruct("BJListStoreResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Duration_items != null && __isset.duration_items) {
      field.Name = "duration_items";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Duration_items.Count));
        foreach (BJDurationItem _iter4 in Duration_items)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
