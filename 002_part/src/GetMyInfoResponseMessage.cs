using System;
using Thrift.Protocol;

[Serializable]
public class GetMyInfoResponseMessage : TBase
{
  private TPlayer _player;
  private string _hnu_tutorial_fixed_step;

  [Serializable]
  public struct Isset {
    public bool player;
    public bool hnu_tutorial_fixed_step;
  }

  public GetMyInfoResponseMessage() {
  }

  public TPlayer Player {
    get {
      return _player;
    }
    set {
      __isset.player = true;
      this._player = value;
    }
  }

  public string Hnu_tutorial_fixed_step {
    get {
      return _hnu_tutorial_fixed_step;
    }
    set {
      __isset.hnu_tutorial_fixed_step = true;
      this._hnu_tutorial_fixed_step = value;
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
            Player = new TPlayer();
            Player.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Hnu_tutorial_fixed_step = iprot.ReadString();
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
    TStruct struc = new TStruct("GetMyInfoResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Player != null && __isset.player) {
      field.Name = "player";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Player.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Hnu_tutorial_fixed_step != null && __isset.hnu_tutorial_fixed_step) {
      field.Name = "hnu_tutorial_fixed_step";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Hnu_tutorial_fixed_step);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
