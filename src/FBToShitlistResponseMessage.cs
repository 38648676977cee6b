/*
 * Carries a list of friend entries in Thrift's field-tagged format. Read fills the list from a
 * protocol stream and Write emits it, calling the nested TFacebookFriend's own Read or Write once
 * per element. Every property setter raises a flag in the public __isset struct, and Write checks
 * those flags, so a field reaches the wire only after it has been assigned, by the caller or by
 * Read. Read expects a protocol positioned at the start of a struct and consumes through the
 * matching struct end.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class FBToShitlistResponseMessage : TBase
{
  private List<TFacebookFriend> _facebook_friends;

  [Serializable]
  public struct Isset {
    public bool facebook_friends;
  }

  public FBToShitlistResponseMessage() {
  }

  public List<TFacebookFriend> Facebook_friends {
    get {
      return _facebook_friends;
    }
    set {
      __isset.facebook_friends = true;
      this._facebook_friends = value;
    }
  }

  /// <summary>
  /// Presence flags set by the property setters. Because this is a public mutable field, clearing
  /// facebook_friends here stops Write from emitting the list without discarding it.
  /// </summary>
  public Isset __isset;

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    // Loops over tagged fields until the stop marker. Fields absent from the stream leave earlier
    // values and flags on this instance untouched, so a reused instance can mix old and new data.
    while (true)
    {
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.List) {
            {
              // A fresh list replaces any earlier one before elements arrive. A header count of
              // zero yields an empty, non-null list, which Write would send back as an empty list.
              Facebook_friends = new List<TFacebookFriend>();
              TList _list1 = iprot.ReadListBegin();
              // The element count comes from the list header, so exactly that many nested structs
              // are read. For example, a count of 3 calls TFacebookFriend.Read three times in
              // stream order.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TFacebookFriend _elem3;
                _elem3 = new TFacebookFriend();
                _elem3.Read(iprot);
                Facebook_friends.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            // A field 1 whose wire type is not a list is skipped whole rather than misread, and
            // Facebook_friends keeps its previous value.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          // Unknown field IDs are skipped, so this reader accepts messages carrying fields it does
          // not know.
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("FBToShitlistResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // The list needs both a set flag and a non-null reference; assigning null raises the flag but
    // still leaves field 1 out.
    if (Facebook_friends != null && __isset.facebook_friends) {
      field.Name = "facebook_friends";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header declares Struct elements and the current Count, so the list must not change
        // between this call and the loop below.
        oprot.WriteListBegin(new TList(TType.Struct, Facebook_friends.Count));
        foreach (TFacebookFriend _iter4 in Facebook_friends)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // The stop marker ends the field sequence; Read on the other side relies on it to leave its
    // loop.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// A single friend entry whose five fields follow the same set-flag and conditional-write rules
  /// as the outer message. It is read and written here only as an element of the outer list.
  /// </summary>
  [Serializable]
  public class TFacebookFriend : TBase
  {
    private long _playerID;
    private string _playerName;
    private string _fbName;
    private int _level;
    private int _bounty;

    [Serializable]
    public struct Isset {
      public bool playerID;
      public bool playerName;
      public bool fbName;
      public bool level;
      public bool bounty;
    }

    public TFacebookFriend() {
    }

    public long PlayerID {
      get {
        return _playerID;
      }
      set {
        __isset.playerID = true;
        this._playerID = value;
      }
    }

    public string PlayerName {
      get {
        return _playerName;
      }
      set {
        __isset.playerName = true;
        this._playerName = value;
      }
    }

    public string FbName {
      get {
        return _fbName;
      }
      set {
        __isset.fbName = true;
        this._fbName = value;
      }
    }

    public int Level {
      get {
        return _level;
      }
      set {
        __isset.level = true;
        this._level = value;
      }
    }

    public int Bounty {
      get {
        return _bounty;
      }
      set {
        __isset.bounty = true;
        this._bounty = value;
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
              PlayerID = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.UTF8) {
              PlayerName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.UTF8) {
              FbName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              Level = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              Bounty = iprot.ReadI32();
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
      TStruct struc = new TStruct("TFacebookFriend");
      oprot.WriteStructBegin(struc);
      // One TField is reused, and each branch overwrites Name, Type and ID before WriteFieldBegin.
      TField field = new TField();
      // Numeric fields are written whenever their flag is set, so an explicitly assigned PlayerID
      // of 0 still goes out, while an untouched one is omitted.
      if (__isset.playerID) {
        field.Name = "playerID";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerID);
        oprot.WriteFieldEnd();
      }
      // String fields need both a set flag and a non-null value; assigning null raises the flag
      // but still leaves the field out.
      if (PlayerName != null && __isset.playerName) {
        field.Name = "playerName";
        field.Type = TType.UTF8;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(PlayerName);
        oprot.WriteFieldEnd();
      }
      if (FbName != null && __isset.fbName) {
        field.Name = "fbName";
        field.Type = TType.UTF8;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(FbName);
        oprot.WriteFieldEnd();
      }
      if (__isset.level) {
        field.Name = "level";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Level);
        oprot.WriteFieldEnd();
      }
      if (__isset.bounty) {
        field.Name = "bounty";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Bounty);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }

}
