using UnityEngine;

public class SocketDataInfo 
{
	public ASYNC_SOCKET_TAG tag;
	/// <summary>
	/// Size of the expected piece and where it starts in the buffer, both in bytes.
	/// </summary>
	public uint length;
	public uint offset;
	/// <summary>
	/// The socket the read was asked of: a reconnect may have put another in its place by the time
	/// the read ends.
	/// </summary>
	public System.Net.Sockets.Socket socket;
	
	public SocketDataInfo(ASYNC_SOCKET_TAG tag, uint length, uint offset)
	{
		this.tag 	= tag;
		this.length = length;
		this.offset = offset;
	}
}
