/*
 * Sends no data: Write produces only the struct frame and a field stop, and Read skips whatever
 * fields it finds until the stop marker, so it tolerates extra fields from a peer.
 */
using System;
using Thrift.Protocol;

[Serializable]
public class BJListStoreMessage : TBase
{
  public BJListStoreMessage() {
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
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("BJListStoreMessage");
    oprot.WriteStructBegin(struc);
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
