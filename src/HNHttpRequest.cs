/*
 * Binds ExecSyncRequest to a native function linked into the player binary itself.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class HNHttpRequest
{
	[DllImport ("__Internal")]
	public static extern string ExecSyncRequest(string urlStr, string dataStr);
}
