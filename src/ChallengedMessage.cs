/*
 * Holds a challenge notice with three optional parts: an opponent, a reason text and an item
 * configuration update, and moves it to and from a Thrift protocol stream. Each property setter
 * also raises the matching flag in __isset, so the flags record which parts were ever assigned.
 * Read goes through those setters, so every field taken from the stream is flagged. Write emits
 * only fields that are both flagged and non-null. Both methods expect the protocol to be
 * positioned at the start of this struct and leave it just past the struct's end.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class ChallengedMessage : TBase
{
  private HNPlayer _opponent;
  private string _challenge_reason;
  private GetItemConfigResponseMessage _item_config_update;

  /// <summary>
  /// One flag per field. Assigning a property sets its flag, and nothing shown ever clears one, so
  /// even assigning null leaves the flag true.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool opponent;
    public bool challenge_reason;
    public bool item_config_update;
  }

  public ChallengedMessage() {
  }

  public HNPlayer Opponent {
    get {
      return _opponent;
    }
    set {
      __isset.opponent = true;
      this._opponent = value;
    }
  }

  public string Challenge_reason {
    get {
      return _challenge_reason;
    }
    set {
      __isset.challenge_reason = true;
      this._challenge_reason = value;
    }
  }

  public GetItemConfigResponseMessage Item_config_update {
    get {
      return _item_config_update;
    }
    set {
      __isset.item_config_update = true;
      this._item_config_update = value;
    }
  }

  public Isset __isset;

  /// <summary>
  /// Loops over fields until the Stop marker. A field with an unknown ID, or a known ID whose wire
  /// type differs from the expected one, is skipped whole, so the stream stays aligned for the next
  /// field.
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
          if (field.Type == TType.Struct) {
            // The new HNPlayer is stored through the setter, which flags it, and only then fills
            // itself from the stream. A nested read that fails therefore leaves a flagged, partly
            // filled opponent.
            Opponent = new HNPlayer();
            Opponent.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Challenge_reason = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            Item_config_update = new GetItemConfigResponseMessage();
            Item_config_update.Read(iprot);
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
    TStruct struc = new TStruct("ChallengedMessage");
    oprot.WriteStructBegin(struc);
    // This one TField is reused for every field written below, with its name, type and ID
    // overwritten each time.
    TField field = new TField();
    // Both checks are needed: a null value is never written even if flagged, and an unflagged
    // value is never written even if non-null.
    if (Opponent != null && __isset.opponent) {
      field.Name = "opponent";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Opponent.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Challenge_reason != null && __isset.challenge_reason) {
      field.Name = "challenge_reason";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Challenge_reason);
      oprot.WriteFieldEnd();
    }
    if (Item_config_update != null && __isset.item_config_update) {
      field.Name = "item_config_update";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      Item_config_update.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
