/*
 * Pairs a player id (field 1, I64) with a nested BJHand struct (field 2) in a Thrift message. Read
 * creates a new BJHand and hands the protocol to its Read. Write delegates to BJHand.Write between
 * the field's begin and end markers.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJUpdateHandMessage : TBase
{
  private long _playerId;
  private BJHand _hand;

  [Serializable]
  public struct Isset {
    public bool playerId;
    public bool hand;
  }

  public BJUpdateHandMessage() {
  }

  public long PlayerId {
    get {
      return _playerId;
    }
    set {
      __isset.playerId = true;
      this._playerId = value;
    }
  }

  public BJHand Hand {
    get {
      return _hand;
    }
    set {
      __isset.hand = true;
      this._hand = value;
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
          if (field.Type == TType.I64) {
            PlayerId = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            // A new BJHand is built for each occurrence of field 2, replacing any previous one.
            // The nested Read consumes up to the hand's own stop marker.
            Hand = new BJHand();
            Hand.Read(iprot);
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
    TStruct struc = new TStruct("BJUpdateHandMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.playerId) {
      field.Name = "playerId";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(PlayerId);
      oprot.WriteFieldEnd();
    }
    // Both the flag and a non-null Hand are required. A flagged null hand is left out entirely.
    if (Hand != null && __isset.hand) {
      field.Name = "hand";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Hand.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
