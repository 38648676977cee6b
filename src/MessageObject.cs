/*
 * Marker interface that adds no members beyond Thrift's TBase.
 */
using Thrift.Protocol;

public interface MessageObject : TBase
{
}
