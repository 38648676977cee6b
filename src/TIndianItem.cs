/*
 * Pairs a base item record with a list of per-level entries and moves both across a Thrift
 * protocol. Each part is serialised by its own class's Read and Write; this class only frames them
 * as field 1 (a struct) and field 2 (a list of structs). Presence is tracked by __isset, which the
 * property setters raise and Write checks.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class TIndianItem : TBase
{
  private TItemBase _base_info;
  private List<TIndianItemLevel> _levels;

  [Serializable]
  public struct Isset {
    public bool base_info;
    public bool levels;
  }

  public TIndianItem() {
  }

  public TItemBase Base_info {
    get {
      return _base_info;
    }
    set {
      __isset.base_info = true;
      this._base_info = value;
    }
  }

  public List<TIndianItemLevel> Levels {
    get {
      return _levels;
    }
    set {
      __isset.levels = true;
      this._levels = value;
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
          if (field.Type == TType.Struct) {
            Base_info = new TItemBase();
            Base_info.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // The list is replaced, not appended to, and its length comes from the list header.
              // For a header with count 3, exactly three nested structs are read before
              // ReadListEnd.
              Levels = new List<TIndianItemLevel>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TIndianItemLevel _elem3;
                _elem3 = new TIndianItemLevel();
                _elem3.Read(iprot);
                Levels.Add(_elem3);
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
    TStruct struc = new TStruct("TIndianItem");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Base_info != null && __isset.base_info) {
      field.Name = "base_info";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Base_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // A non-null list is written even when empty, as a header with count 0, which Read turns back
    // into an empty list with its flag raised.
    if (Levels != null && __isset.levels) {
      field.Name = "levels";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The element type must be Struct so that a reader's list header matches what each
        // element's Write produces.
        oprot.WriteListBegin(new TList(TType.Struct, Levels.Count));
        foreach (TIndianItemLevel _iter4 in Levels)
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
