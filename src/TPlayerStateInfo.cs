/*
 * Defines a Thrift struct with no fields. Read consumes and discards every incoming field until
 * the stop marker, and Write emits an empty struct.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class TPlayerStateInfo : TBase
{
  public TPlayerStateInfo() {
  }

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
        // Every field ID lands here and is skipped, so any payload decodes to the same empty
        // object.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TPlayerStateInfo");
    oprot.WriteStructBegin(struc);
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
