/*
 * Holds two integer amounts and a list of condition records, and serialises them with a Thrift
 * protocol. It is nested as field 4 of TIndianItemLevel, and each list element is handled by
 * TItemLevelUpCondition's own Read and Write. Setters raise __isset flags. Write emits the
 * integers when flagged and the list when it is both flagged and non-null.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class TItemLevelUpConfig : TBase
{
  private int _consume_money;
  private int _consume_wampum;
  private List<TItemLevelUpCondition> _conditions;

  [Serializable]
  public struct Isset {
    public bool consume_money;
    public bool consume_wampum;
    public bool conditions;
  }

  public TItemLevelUpConfig() {
  }

  public int Consume_money {
    get {
      return _consume_money;
    }
    set {
      __isset.consume_money = true;
      this._consume_money = value;
    }
  }

  public int Consume_wampum {
    get {
      return _consume_wampum;
    }
    set {
      __isset.consume_wampum = true;
      this._consume_wampum = value;
    }
  }

  public List<TItemLevelUpCondition> Conditions {
    get {
      return _conditions;
    }
    set {
      __isset.conditions = true;
      this._conditions = value;
    }
  }

  public Isset __isset;

  /// <summary>
  /// Loops until Stop, skipping unknown IDs and wrong wire types so that later fields are still
  /// found.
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
          if (field.Type == TType.I32) {
            Consume_money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Consume_wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              // A new list replaces any earlier one, and its length comes from the header. A count
              // of 2 reads two conditions, each of which consumes its own fields up to and
              // including its Stop marker.
              Conditions = new List<TItemLevelUpCondition>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TItemLevelUpCondition _elem3;
                _elem3 = new TItemLevelUpCondition();
                _elem3.Read(iprot);
                Conditions.Add(_elem3);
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
    TStruct struc = new TStruct("TItemLevelUpConfig");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.consume_money) {
      field.Name = "consume_money";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Consume_money);
      oprot.WriteFieldEnd();
    }
    if (__isset.consume_wampum) {
      field.Name = "consume_wampum";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Consume_wampum);
      oprot.WriteFieldEnd();
    }
    // A non-null but empty list is still written, as a header with count 0, and reads back as an
    // empty list with its flag raised.
    if (Conditions != null && __isset.conditions) {
      field.Name = "conditions";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The header records Struct as the element type along with the current count, so the list
        // must not change between this call and the end of the loop below.
        oprot.WriteListBegin(new TList(TType.Struct, Conditions.Count));
        foreach (TItemLevelUpCondition _iter4 in Conditions)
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
