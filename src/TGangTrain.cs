/*
 * Describes one gang train and moves it through a Thrift protocol. Each setter marks its field in
 * __isset, Write sends only the marked fields in ID order followed by a Stop, and Read dispatches
 * incoming fields by ID until that Stop. Two fields need care: the train type travels as a 32-bit
 * integer and is cast to and from GANG_TRAIN_TYPE, and the start time travels as a double.
 */
using System;
using System.Text;
using Thrift.Protocol;


[Serializable]
public class TGangTrain : TBase
{
  private long _train_id;
  /// <summary>
  /// Stored as the enum but carried on the wire as its integer value.
  /// </summary>
  private GANG_TRAIN_TYPE _train_type;
  /// <summary>
  /// Kept as a double both in memory and on the wire; nothing here converts or rounds it.
  /// </summary>
  private double _start_time;
  private int _train_num;
  private string _train_name;
  private int _gang_mate_num;
  private int _max_gold_bars;
  
  /// <summary>
  /// Seven flags, one per field, all false on a new instance and raised only by the setters.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool train_id;
    public bool train_type;
    public bool start_time;
    public bool train_num;
    public bool train_name;
    public bool gang_mate_num;
    public bool max_gold_bars;
  }
  
  public TGangTrain() {
  }
  
  public long Train_id {
    get {
      return _train_id;
    }
    set {
      __isset.train_id = true;
      this._train_id = value;
    }
  }
  
  public GANG_TRAIN_TYPE Train_type {
    get {
      return _train_type;
    }
    set {
      __isset.train_type = true;
      this._train_type = value;
    }
  }
  
  public double Start_time {
    get {
      return _start_time;
    }
    set {
      __isset.start_time = true;
      this._start_time = value;
    }
  }
  
  public int Train_num {
    get {
      return _train_num;
    }
    set {
      __isset.train_num = true;
      this._train_num = value;
    }
  }
  
  public string Train_name {
    get {
      return _train_name;
    }
    set {
      __isset.train_name = true;
      this._train_name = value;
    }
  }
  
  public int Gang_mate_num {
    get {
      return _gang_mate_num;
    }
    set {
      __isset.gang_mate_num = true;
      this._gang_mate_num = value;
    }
  }
  
  public int Max_gold_bars {
    get {
      return _max_gold_bars;
    }
    set {
      __isset.max_gold_bars = true;
      this._max_gold_bars = value;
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
      // Fields are matched by ID, so their order on the wire is free; a repeated ID keeps the last
      // value.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I64) {
            Train_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // A C# cast accepts any int, so a number that matches no GANG_TRAIN_TYPE member is
            // stored as it is.
            Train_type = (GANG_TRAIN_TYPE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Double) {
            // Accepted only when the wire type is Double; an integer-encoded start time is
            // skipped, and Start_time keeps its prior value.
            Start_time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Train_num = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.UTF8) {
            Train_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Gang_mate_num = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            Max_gold_bars = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are consumed by their declared type, keeping the stream aligned for the next
        // header.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }
  
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TGangTrain");
    oprot.WriteStructBegin(struc);
    // The same TField is reused for all seven blocks, so each block overwrites Name, Type and ID.
    TField field = new TField();
    if (__isset.train_id) {
      field.Name = "train_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Train_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.train_type) {
      field.Name = "train_type";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // The cast writes the enum's underlying number, so renumbering enum members changes what
      // receivers decode.
      oprot.WriteI32((int)Train_type);
      oprot.WriteFieldEnd();
    }
    if (__isset.start_time) {
      field.Name = "start_time";
      field.Type = TType.Double;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Start_time);
      oprot.WriteFieldEnd();
    }
    if (__isset.train_num) {
      field.Name = "train_num";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Train_num);
      oprot.WriteFieldEnd();
    }
    // A null name is omitted even when flagged, so the receiver sees train_name as unset.
    if (Train_name != null && __isset.train_name) {
      field.Name = "train_name";
      field.Type = TType.UTF8;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Train_name);
      oprot.WriteFieldEnd();
    }
    if (__isset.gang_mate_num) {
      field.Name = "gang_mate_num";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Gang_mate_num);
      oprot.WriteFieldEnd();
    }
    if (__isset.max_gold_bars) {
      field.Name = "max_gold_bars";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Max_gold_bars);
      oprot.WriteFieldEnd();
    }
    // The Stop marker is what ends the loop in Read on the receiving side.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }
  
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("TGangTrain(");
    __sb.Append("Train_id: ");
    __sb.Append(Train_id);
    __sb.Append(",Train_type: ");
    // Appending the enum uses its ToString, so this shows the member name rather than the number
    // written on the wire.
    __sb.Append(Train_type);
    __sb.Append(",Start_time: ");
    __sb.Append(Start_time);
    __sb.Append(",Train_num: ");
    __sb.Append(Train_num);
    __sb.Append(",Train_name: ");
    __sb.Append(Train_name);
    __sb.Append(",Gang_mate_num: ");
    __sb.Append(Gang_mate_num);
    __sb.Append(",Max_gold_bars: ");
    __sb.Append(Max_gold_bars);
    __sb.Append(")");
    return __sb.ToString();
  }

}
