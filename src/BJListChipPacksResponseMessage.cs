/*
 * Holds a list of BJChipPackInfo entries and moves it across a Thrift protocol as field 1. Setting
 * Packs flips the isset flag, which Write checks together with a null test before emitting the
 * list. Read rebuilds the list by having each element read itself from the same protocol in turn.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class BJListChipPacksResponseMessage : TBase
{
  private List<BJChipPackInfo> _packs;

  [Serializable]
  public struct Isset {
    public bool packs;
  }

  public BJListChipPacksResponseMessage() {
  }

  public List<BJChipPackInfo> Packs {
    get {
      return _packs;
    }
    set {
      __isset.packs = true;
      this._packs = value;
    }
  }

  /// <summary>
  /// Records which fields were assigned, through the setter or by Read; a field whose flag stays
  /// false is left out by Write.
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
          // A field 1 arriving with a type other than list is skipped, leaving Packs unset rather
          // than failing the read.
          if (field.Type == TType.List) {
            {
              // Assigning through the property sets the flag even when the incoming list has zero
              // elements, so an empty list is written back out.
              Packs = new List<BJChipPackInfo>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                BJChipPackInfo _elem3;
                _elem3 = new BJChipPackInfo();
                _elem3.Read(iprot);
                Packs.Add(_elem3);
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
    TStruct struc = new TStruct("BJListChipPacksResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Packs != null && __isset.packs) {
      field.Name = "packs";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Packs.Count));
        foreach (BJChipPackInfo _iter4 in Packs)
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
