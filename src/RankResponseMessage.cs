/*
 * Carries the reply to a rank query and reads it from or writes it to a Thrift protocol: a result
 * code, the echoed request id, range and filter, and the rank itself. The ids are shifted from the
 * query's, since result_code takes id 1 and request_id moves to 2. Reading one struct's bytes as
 * the other would therefore skip or misplace fields. Setters mark __isset, and Write sends only
 * the marked fields before a stop marker. Read fills fields through the same setters until it
 * reaches that marker.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class RankResponseMessage : TBase
{
  private RANK_RESULT_CODE _result_code;
  private long _request_id;
  private LADDER_RANGE _range;
  private LADDER_FILTER _filter;
  private int _rank;

  [Serializable]
  public struct Isset {
    public bool result_code;
    public bool request_id;
    public bool range;
    public bool filter;
    public bool rank;
  }

  public RankResponseMessage() {
  }

  public RANK_RESULT_CODE Result_code {
    get {
      return _result_code;
    }
    set {
      __isset.result_code = true;
      this._result_code = value;
    }
  }

  public long Request_id {
    get {
      return _request_id;
    }
    set {
      __isset.request_id = true;
      this._request_id = value;
    }
  }

  public LADDER_RANGE Range {
    get {
      return _range;
    }
    set {
      __isset.range = true;
      this._range = value;
    }
  }

  public LADDER_FILTER Filter {
    get {
      return _filter;
    }
    set {
      __isset.filter = true;
      this._filter = value;
    }
  }

  public int Rank {
    get {
      return _rank;
    }
    set {
      __isset.rank = true;
      this._rank = value;
    }
  }

  /// <summary>
  /// This is a public mutable struct field, so a caller can clear a flag in place to drop that
  /// field from the next Write.
  /// </summary>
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
            // The cast accepts any 32-bit integer, so a code outside the enum's named values is
            // stored unchanged.
            Result_code = (RANK_RESULT_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            Request_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Range = (LADDER_RANGE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Filter = (LADDER_FILTER)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            // Rank is a plain int. On a new instance, a reply without field 5 leaves Rank at 0 and
            // __isset.rank false, which tells it apart from a rank of 0 that was actually sent.
            Rank = iprot.ReadI32();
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
    TStruct struc = new TStruct("RankResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.result_code) {
      field.Name = "result_code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Result_code);
      oprot.WriteFieldEnd();
    }
    if (__isset.request_id) {
      field.Name = "request_id";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Request_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.range) {
      field.Name = "range";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Range);
      oprot.WriteFieldEnd();
    }
    if (__isset.filter) {
      field.Name = "filter";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Filter);
      oprot.WriteFieldEnd();
    }
    if (__isset.rank) {
      field.Name = "rank";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Rank);
      oprot.WriteFieldEnd();
    }
    // The stop marker is what ends the reader's loop. Without it, Read would go on consuming
    // whatever bytes follow as further fields.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
