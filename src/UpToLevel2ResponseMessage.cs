/*
 * Returns two 32-bit amounts, reward_silver and reward_wampum, and a 16-bit hp_increase as Thrift
 * fields 1 to 3. Setters mark each field in __isset, and Read assigns only fields whose wire type
 * matches. Write emits just the flagged fields, so a reply can omit any of the three.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class UpToLevel2ResponseMessage : TBase
{
  private int _reward_silver;
  private int _reward_wampum;
  private short _hp_increase;

  [Serializable]
  public struct Isset {
    public bool reward_silver;
    public bool reward_wampum;
    public bool hp_increase;
  }

  public UpToLevel2ResponseMessage() {
  }

  public int Reward_silver {
    get {
      return _reward_silver;
    }
    set {
      __isset.reward_silver = true;
      this._reward_silver = value;
    }
  }

  public int Reward_wampum {
    get {
      return _reward_wampum;
    }
    set {
      __isset.reward_wampum = true;
      this._reward_wampum = value;
    }
  }

  public short Hp_increase {
    get {
      return _hp_increase;
    }
    set {
      __isset.hp_increase = true;
      this._hp_increase = value;
    }
  }

  /// <summary>
  /// Check these flags rather than the values to learn which rewards the reply carried, since an
  /// absent int reads as 0.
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
          if (field.Type == TType.I32) {
            Reward_silver = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Reward_wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // hp_increase must arrive as I16. A value sent as I32 is skipped rather than narrowed,
          // so Hp_increase keeps its previous value (0 on a new object) and its flag stays unset.
          if (field.Type == TType.I16) {
            Hp_increase = iprot.ReadI16();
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
    TStruct struc = new TStruct("UpToLevel2ResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Each field is gated by its flag only, so a set reward of 0 is still written, and a reader
    // can tell it apart from an absent reward through __isset.
    if (__isset.reward_silver) {
      field.Name = "reward_silver";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Reward_silver);
      oprot.WriteFieldEnd();
    }
    if (__isset.reward_wampum) {
      field.Name = "reward_wampum";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Reward_wampum);
      oprot.WriteFieldEnd();
    }
    if (__isset.hp_increase) {
      field.Name = "hp_increase";
      field.Type = TType.I16;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI16(Hp_increase);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
