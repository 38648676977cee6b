/*
 * Carries a badge record over Thrift: a COMPETITION_LEAGUE value, a highest rank and a count. Each
 * setter marks its flag in __isset. Read assigns fields 1 to 3 through those setters only when
 * they arrive as I32. Write emits each marked field in ID order before the stop marker. All three
 * fields are value types, so presence depends only on the flags.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TBadgeInfo : TBase
{
  private COMPETITION_LEAGUE _league;
  private int _highest_rank;
  private int _count;

  /// <summary>
  /// Flags start false, so a zero rank or count that was never assigned is not written, while an
  /// assigned zero is.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool league;
    public bool highest_rank;
    public bool count;
  }

  public TBadgeInfo() {
  }

  public COMPETITION_LEAGUE League {
    get {
      return _league;
    }
    set {
      __isset.league = true;
      this._league = value;
    }
  }

  public int Highest_rank {
    get {
      return _highest_rank;
    }
    set {
      __isset.highest_rank = true;
      this._highest_rank = value;
    }
  }

  public int Count {
    get {
      return _count;
    }
    set {
      __isset.count = true;
      this._count = value;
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
          if (field.Type == TType.I32) {
            // The league arrives as an I32 and is cast without validation, so any integer can end
            // up in League.
            League = (COMPETITION_LEAGUE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Highest_rank = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Count = iprot.ReadI32();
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
    TStruct struc = new TStruct("TBadgeInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.league) {
      field.Name = "league";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)League);
      oprot.WriteFieldEnd();
    }
    if (__isset.highest_rank) {
      field.Name = "highest_rank";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Highest_rank);
      oprot.WriteFieldEnd();
    }
    // Example: with League, Highest_rank = 3 and Count = 0 all assigned, Write produces three I32
    // fields with IDs 1, 2 and 3, the last one carrying 0.
    if (__isset.count) {
      field.Name = "count";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Count);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
