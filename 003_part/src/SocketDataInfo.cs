using UnityEngine;

public class SocketDataInfo 
{
	public ASYNC_SOCKET_TAG tag;
	/// <summary>
	/// Size of the expected piece and where it starts in the buffer, both in bytes.
	/// </summary>
	public uint length;
	public uint offset;
	
	public SocketDataInfo(ASYNC_SOCKET_TAG tag, uint length, uint offset)
	{
		this.tag 	= tag;
		this.length = length;
		this.offset = offset;
	}
}
