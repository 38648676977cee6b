/*
 * Carries the outcome of a duel as a Thrift struct: winner and loser records, a result code, three
 * text fields, bounty and money amounts, changed items, level-up, mission, dialog and competition
 * data. Each property setter stores its value and raises the matching flag in __isset. Write emits
 * a field only when that flag is set and, for reference types, the value is non-null, so unset
 * fields are left off the wire instead of being sent as defaults. Read fills fields by ID through
 * the same setters, so a decoded message shows exactly which fields arrived. Field IDs 1 to 18
 * must match in Read and Write for a round trip to work.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class DuelResult2Message : TBase
{
  /// <summary>
  /// Read assigns through the properties rather than these fields, so every decoded value also
  /// raises its flag; assigning a backing field directly would bypass __isset, and Write would then
  /// omit it.
  /// </summary>
  private TPlayer _winner;
  private TPlayer _loser;
  /// <summary>
  /// Holds whatever 32-bit number arrived, because the cast in Read does not check it against the
  /// DUEL_RESULT_CODE members.
  /// </summary>
  private DUEL_RESULT_CODE _result;
  private string _desc;
  private string _desc1;
  private string _desc2;
  private int _winner_collected_bounty;
  private int _winner_collected_money;
  private List<TPlayerItem> _updated_items;
  private LevelUpMessage _newLevel;
  /// <summary>
  /// The setter keeps the caller's array by reference, so later changes to that array show up in
  /// the next Write.
  /// </summary>
  private byte[] _equip_slugs;
  private byte[] _wear_slugs;
  private int _reward_wampum;
  private MissionProgressMessageList _mission_progress;
  private MissionRankUpRewardMessage _mission_rankup_reward;
  private TDialog _dialog;
  private GetCompetitionInfoResponseMessage _competition_info;
  private bool _show_competition_info;

  /// <summary>
  /// One flag per field; each setter sets its flag to true and nothing in this class clears it.
  /// Because __isset is a public field of struct type, a caller can write msg.__isset.desc = false
  /// to drop a field from the next Write without changing its value.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool winner;
    public bool loser;
    public bool result;
    public bool desc;
    public bool desc1;
    public bool desc2;
    public bool winner_collected_bounty;
    public bool winner_collected_money;
    public bool updated_items;
    public bool newLevel;
    public bool equip_slugs;
    public bool wear_slugs;
    public bool reward_wampum;
    public bool mission_progress;
    public bool mission_rankup_reward;
    public bool dialog;
    public bool competition_info;
    public bool show_competition_info;
  }

  /// <summary>
  /// A new instance has every flag false, so Write on it emits only the struct frame and the stop
  /// marker.
  /// </summary>
  public DuelResult2Message() {
  }

  public TPlayer Winner {
    get {
      return _winner;
    }
    set {
      // The flag is raised even for a null value, but Write also checks for null, so a null Winner
      // is still omitted.
      __isset.winner = true;
      this._winner = value;
    }
  }

  public TPlayer Loser {
    get {
      return _loser;
    }
    set {
      __isset.loser = true;
      this._loser = value;
    }
  }

  public DUEL_RESULT_CODE Result {
    get {
      return _result;
    }
    set {
      // Result is a value type, so once flagged it is always written, even when it holds the
      // enum's default of 0.
      __isset.result = true;
      this._result = value;
    }
  }

  public string Desc {
    get {
      return _desc;
    }
    set {
      __isset.desc = true;
      this._desc = value;
    }
  }

  public string Desc1 {
    get {
      return _desc1;
    }
    set {
      __isset.desc1 = true;
      this._desc1 = value;
    }
  }

  public string Desc2 {
    get {
      return _desc2;
    }
    set {
      __isset.desc2 = true;
      this._desc2 = value;
    }
  }

  public int Winner_collected_bounty {
    get {
      return _winner_collected_bounty;
    }
    set {
      __isset.winner_collected_bounty = true;
      this._winner_collected_bounty = value;
    }
  }

  public int Winner_collected_money {
    get {
      return _winner_collected_money;
    }
    set {
      __isset.winner_collected_money = true;
      this._winner_collected_money = value;
    }
  }

  public List<TPlayerItem> Updated_items {
    get {
      return _updated_items;
    }
    set {
      __isset.updated_items = true;
      this._updated_items = value;
    }
  }

  public LevelUpMessage NewLevel {
    get {
      return _newLevel;
    }
    set {
      __isset.newLevel = true;
      this._newLevel = value;
    }
  }

  public byte[] Equip_slugs {
    get {
      return _equip_slugs;
    }
    set {
      __isset.equip_slugs = true;
      this._equip_slugs = value;
    }
  }

  public byte[] Wear_slugs {
    get {
      return _wear_slugs;
    }
    set {
      __isset.wear_slugs = true;
      this._wear_slugs = value;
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

  public MissionProgressMessageList Mission_progress {
    get {
      return _mission_progress;
    }
    set {
      __isset.mission_progress = true;
      this._mission_progress = value;
    }
  }

  public MissionRankUpRewardMessage Mission_rankup_reward {
    get {
      return _mission_rankup_reward;
    }
    set {
      __isset.mission_rankup_reward = true;
      this._mission_rankup_reward = value;
    }
  }

  public TDialog Dialog {
    get {
      return _dialog;
    }
    set {
      __isset.dialog = true;
      this._dialog = value;
    }
  }

  public GetCompetitionInfoResponseMessage Competition_info {
    get {
      return _competition_info;
    }
    set {
      __isset.competition_info = true;
      this._competition_info = value;
    }
  }

  public bool Show_competition_info {
    get {
      return _show_competition_info;
    }
    set {
      __isset.show_competition_info = true;
      this._show_competition_info = value;
    }
  }

  public Isset __isset;

  /// <summary>
  /// Reads fields in whatever order they arrive until the protocol reports Stop. Fields are not
  /// reset first, so an instance reused for a new message keeps the old values and flags of any
  /// field missing from the new input. If an ID appears twice, the later value replaces the earlier
  /// one.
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
      // A known ID that arrives with an unexpected wire type is consumed with TProtocolUtil.Skip,
      // which keeps the stream aligned; the property keeps its previous value and flag.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.Struct) {
            // The new TPlayer is assigned, which raises the flag, before its body is read; if
            // Winner.Read throws partway, Winner stays flagged and partly filled.
            Winner = new TPlayer();
            Winner.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            Loser = new TPlayer();
            Loser.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            // Any int passes the cast, so an unlisted value such as 99 becomes a DUEL_RESULT_CODE
            // of 99 rather than an error.
            Result = (DUEL_RESULT_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          // Text is accepted only from a field tagged UTF8; a field 4 tagged with any other type
          // is skipped and Desc stays unset.
          if (field.Type == TType.UTF8) {
            Desc = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.UTF8) {
            Desc1 = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.UTF8) {
            Desc2 = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            Winner_collected_bounty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I32) {
            Winner_collected_money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.List) {
            {
              // A fresh list replaces any earlier one. The header count drives the loop and each
              // element is decoded as a TPlayerItem, so an empty incoming list gives an empty,
              // flagged list, not null.
              Updated_items = new List<TPlayerItem>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TPlayerItem _elem3;
                _elem3 = new TPlayerItem();
                _elem3.Read(iprot);
                Updated_items.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Struct) {
            NewLevel = new LevelUpMessage();
            NewLevel.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          // Binary data travels under the String wire type, which is why this case checks
          // TType.String while the text fields check TType.UTF8.
          if (field.Type == TType.String) {
            Equip_slugs = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.String) {
            Wear_slugs = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.I32) {
            Reward_wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.Struct) {
            Mission_progress = new MissionProgressMessageList();
            Mission_progress.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.Struct) {
            Mission_rankup_reward = new MissionRankUpRewardMessage();
            Mission_rankup_reward.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.Struct) {
            Dialog = new TDialog();
            Dialog.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.Struct) {
            Competition_info = new GetCompetitionInfoResponseMessage();
            Competition_info.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.Bool) {
            Show_competition_info = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped, so input from a sender that has more fields can still be read.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes the flagged fields in ascending ID order, reusing one TField whose name, type and ID
  /// are overwritten before each WriteFieldBegin.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("DuelResult2Message");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Reference-typed fields need both a non-null value and a raised flag; value-typed fields such
    // as Result need only the flag.
    if (Winner != null && __isset.winner) {
      field.Name = "winner";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Winner.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Loser != null && __isset.loser) {
      field.Name = "loser";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Loser.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.result) {
      field.Name = "result";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Result);
      oprot.WriteFieldEnd();
    }
    if (Desc != null && __isset.desc) {
      field.Name = "desc";
      field.Type = TType.UTF8;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc);
      oprot.WriteFieldEnd();
    }
    if (Desc1 != null && __isset.desc1) {
      field.Name = "desc1";
      field.Type = TType.UTF8;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc1);
      oprot.WriteFieldEnd();
    }
    if (Desc2 != null && __isset.desc2) {
      field.Name = "desc2";
      field.Type = TType.UTF8;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc2);
      oprot.WriteFieldEnd();
    }
    if (__isset.winner_collected_bounty) {
      field.Name = "winner_collected_bounty";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Winner_collected_bounty);
      oprot.WriteFieldEnd();
    }
    if (__isset.winner_collected_money) {
      field.Name = "winner_collected_money";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Winner_collected_money);
      oprot.WriteFieldEnd();
    }
    if (Updated_items != null && __isset.updated_items) {
      field.Name = "updated_items";
      field.Type = TType.List;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      {
        // The header records element type Struct and the count taken at this moment, so the list
        // must not change while the loop runs. Write is called on each entry, so the list must
        // hold no nulls.
        oprot.WriteListBegin(new TList(TType.Struct, Updated_items.Count));
        foreach (TPlayerItem _iter4 in Updated_items)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (NewLevel != null && __isset.newLevel) {
      field.Name = "newLevel";
      field.Type = TType.Struct;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      NewLevel.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Equip_slugs != null && __isset.equip_slugs) {
      field.Name = "equip_slugs";
      field.Type = TType.String;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      // The array is written as it stands; an empty array is still sent, as a zero-length field.
      oprot.WriteBinary(Equip_slugs);
      oprot.WriteFieldEnd();
    }
    if (Wear_slugs != null && __isset.wear_slugs) {
      field.Name = "wear_slugs";
      field.Type = TType.String;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Wear_slugs);
      oprot.WriteFieldEnd();
    }
    if (__isset.reward_wampum) {
      field.Name = "reward_wampum";
      field.Type = TType.I32;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Reward_wampum);
      oprot.WriteFieldEnd();
    }
    if (Mission_progress != null && __isset.mission_progress) {
      field.Name = "mission_progress";
      field.Type = TType.Struct;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      Mission_progress.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Mission_rankup_reward != null && __isset.mission_rankup_reward) {
      field.Name = "mission_rankup_reward";
      field.Type = TType.Struct;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      Mission_rankup_reward.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Dialog != null && __isset.dialog) {
      field.Name = "dialog";
      field.Type = TType.Struct;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      Dialog.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Competition_info != null && __isset.competition_info) {
      field.Name = "competition_info";
      field.Type = TType.Struct;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      Competition_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // Sent whenever flagged, so a flagged false is transmitted, and the receiver's flag
    // distinguishes it from an absent field.
    if (__isset.show_competition_info) {
      field.Name = "show_competition_info";
      field.Type = TType.Bool;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Show_competition_info);
      oprot.WriteFieldEnd();
    }
    // The stop marker ends the struct; the reader's loop runs until it meets Stop.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
