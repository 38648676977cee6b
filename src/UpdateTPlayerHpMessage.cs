/*
 * Carries two double hit-point values, my_hp and opponent_hp, plus an int opp_corrected_hp, as
 * Thrift fields 1 to 3. Each setter flags its field in __isset. Read walks fields to the stop
 * marker and assigns those whose wire type matches, and Write emits only flagged fields.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class UpdateTPlayerHpMessage : TBase
{
  private double _my_hp;
  private double _opponent_hp;
  private int _opp_corrected_hp;

  [Serializable]
  public struct Isset {
    public bool my_hp;
    public bool opponent_hp;
    public bool opp_corrected_hp;
  }

  public UpdateTPlayerHpMessage() {
  }

  public double My_hp {
    get {
      return _my_hp;
    }
    set {
      __isset.my_hp = true;
      this._my_hp = value;
    }
  }

  public double Opponent_hp {
    get {
      return _opponent_hp;
    }
    set {
      __isset.opponent_hp = true;
      this._opponent_hp = value;
    }
  }

  public int Opp_corrected_hp {
    get {
      return _opp_corrected_hp;
    }
    set {
      __isset.opp_corrected_hp = true;
      this._opp_corrected_hp = value;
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
          // Only Double is accepted here; an hp of 50 sent as I32 is skipped instead of converted.
          if (field.Type == TType.Double) {
            My_hp = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Double) {
            Opponent_hp = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // Field 3 is an I32, unlike the two doubles, so a peer sending it as Double would have
          // it skipped, leaving Opp_corrected_hp unset.
          if (field.Type == TType.I32) {
            Opp_corrected_hp = iprot.ReadI32();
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
    TStruct struc = new TStruct("UpdateTPlayerHpMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Values are written exactly as held, so a set My_hp of 0.0 or a negative number goes out as
    // is; only an unset one is left out.
    if (__isset.my_hp) {
      field.Name = "my_hp";
      field.Type = TType.Double;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(My_hp);
      oprot.WriteFieldEnd();
    }
    if (__isset.opponent_hp) {
      field.Name = "opponent_hp";
      field.Type = TType.Double;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Opponent_hp);
      oprot.WriteFieldEnd();
    }
    if (__isset.opp_corrected_hp) {
      field.Name = "opp_corrected_hp";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Opp_corrected_hp);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
