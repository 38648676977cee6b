/*
 * Carries four integer reward amounts and encodes or decodes them as a Thrift struct with field
 * IDs 1 to 4. Each setter sets the matching __isset flag, and Read assigns through those setters.
 * Write sends only the flagged amounts, so an amount that was never assigned is left off the wire
 * entirely.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TCompetitionReward : TBase
{
  private int _money;
  private int _wampum;
  private int _xp;
  private int _tp;

  /// <summary>
  /// Value-type fields cannot be null, so these flags alone decide what Write sends; an explicit 0
  /// is flagged and written, while an untouched field that merely defaults to 0 is not.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool money;
    public bool wampum;
    public bool xp;
    public bool tp;
  }

  public TCompetitionReward() {
  }

  public int Money {
    get {
      return _money;
    }
    set {
      __isset.money = true;
      this._money = value;
    }
  }

  public int Wampum {
    get {
      return _wampum;
    }
    set {
      __isset.wampum = true;
      this._wampum = value;
    }
  }

  public int Xp {
    get {
      return _xp;
    }
    set {
      __isset.xp = true;
      this._xp = value;
    }
  }

  public int Tp {
    get {
      return _tp;
    }
    set {
      __isset.tp = true;
      this._tp = value;
    }
  }

  public Isset __isset;

  /// <summary>
  /// Read never clears flags or values first, so calling it on an instance that already holds data
  /// keeps any field absent from the stream.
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
          // A field with ID 1 but another wire type is skipped rather than misread, leaving Money
          // and its flag as they were.
          if (field.Type == TType.I32) {
            Money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Xp = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Tp = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped so a stream with extra fields still decodes; the loop only ends
        // at the Stop marker.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TCompetitionReward");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Example: after new TCompetitionReward { Xp = 50 }, only field 3 is written, followed by the
    // stop marker.
    if (__isset.money) {
      field.Name = "money";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Money);
      oprot.WriteFieldEnd();
    }
    if (__isset.wampum) {
      field.Name = "wampum";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wampum);
      oprot.WriteFieldEnd();
    }
    if (__isset.xp) {
      field.Name = "xp";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Xp);
      oprot.WriteFieldEnd();
    }
    if (__isset.tp) {
      field.Name = "tp";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Tp);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
