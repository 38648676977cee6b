/*
 * Thrift struct holding a player record, a tutorial step string and a list of 64-bit ids, with
 * Read and Write that move it to and from a TProtocol. Each property setter raises the matching
 * flag in __isset. Write sends a field only when that flag is up and the value is non-null, so
 * fields that were never assigned stay off the wire. Read assigns through the same setters, so
 * after a read __isset shows which fields the message actually carried.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class GetMyInfoResponseMessage : TBase
{
  private TPlayer _player;
  private string _hnu_tutorial_fixed_step;
  private List<long> _shitlist_ids;

  /// <summary>
  /// One flag per field. All start false and only the property setters raise them, so a raised flag
  /// means "assigned", even if the value assigned was null.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool player;
    public bool hnu_tutorial_fixed_step;
    public bool shitlist_ids;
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

  /// <summary>
  /// The ids of the players on the player's shitlist.
  /// </summary>
  public List<long> Shitlist_ids {
    get {
      return _shitlist_ids;
    }
    set {
      __isset.shitlist_ids = true;
      this._shitlist_ids = value;
    }
  }

  public Isset __isset;

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      // Fields arrive in any order until a Stop marker and are matched by numeric ID, not by name.
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          // A field with the right ID but the wrong wire type is skipped, which leaves the
          // property and its flag as they were.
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
        case 3:
          if (field.Type == TType.List) {
            {
              // A fresh list is built on every read of field 3. A repeated field 3 therefore
              // replaces the earlier list rather than extending it, and a count of 0 yields an
              // empty, non-null list.
              Shitlist_ids = new List<long>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                Shitlist_ids.Add(iprot.ReadI64());
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          // Unknown IDs are skipped whole, so a message carrying fields this class does not know
          // still parses.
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
    // Setting Player to null still raises the flag, which is why null is also checked here. Such a
    // field is simply omitted.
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
    if (Shitlist_ids != null && __isset.shitlist_ids) {
      field.Name = "shitlist_ids";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The list header states the element type and count up front, so the reader knows exactly
        // how many I64 values follow.
        oprot.WriteListBegin(new TList(TType.I64, Shitlist_ids.Count));
        foreach (long _iter4 in Shitlist_ids)
        {
          oprot.WriteI64(_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // The Stop marker ends the field loop in Read. Without it, the reader would keep consuming
    // following bytes as fields.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
