/*
 * Thrift response pairing a 64-bit player id (field 1) with a list of TJournal records (field 2).
 * Each setter raises its own flag, so the two fields are present independently. Write emits the id
 * whenever its flag is raised, but emits the list only when it is both flagged and non-null. Read
 * decodes the list element by element through TJournal.Read into a new List. Unknown ids and
 * mismatched types are skipped, so the id may arrive without journals or the reverse, and callers
 * should check __isset before relying on either.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

[Serializable]
public class ListJournalResponseMessage : TBase
{
  private long _player_id;
  private List<TJournal> _journals;

  [Serializable]
  public struct Isset {
    public bool player_id;
    public bool journals;
  }

  public ListJournalResponseMessage() {
  }

  public long Player_id {
    get {
      return _player_id;
    }
    set {
      __isset.player_id = true;
      this._player_id = value;
    }
  }

  /// <summary>
  /// Stores the caller's list reference as given; the list is enumerated only when Write runs.
  /// </summary>
  public List<TJournal> Journals {
    get {
      return _journals;
    }
    set {
      __isset.journals = true;
      this._journals = value;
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
            Player_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // A fresh list replaces any previous one each time field 2 is decoded.
              Journals = new List<TJournal>();
              TList _list1 = iprot.ReadListBegin();
              // Loops exactly the header count; each TJournal reads its own nested struct before
              // the next element starts.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TJournal _elem3;
                _elem3 = new TJournal();
                _elem3.Read(iprot);
                Journals.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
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
    TStruct struc = new TStruct("ListJournalResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // The id is written independently of the list, so a response can carry the id alone.
    if (__isset.player_id) {
      field.Name = "player_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Player_id);
      oprot.WriteFieldEnd();
    }
    // A null list is left out even when flagged; an empty list is written with a count of 0.
    if (Journals != null && __isset.journals) {
      field.Name = "journals";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // Declares Struct as the element type, matching the TList that Read expects under field 2.
        oprot.WriteListBegin(new TList(TType.Struct, Journals.Count));
        foreach (TJournal _iter4 in Journals)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
