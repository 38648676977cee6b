// Stand-in for the game server: push registrations. A device registers the id that the push service gave it for the
// player signed in on it (the server would send that player's pushes there); the id is dropped when the device
// unregisters it or the player signs out with it.
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
	public partial class World
	{
		readonly Dictionary<string, PlayerState> pushDevices = new Dictionary<string, PlayerState>();

		/// <summary>The id's device now takes the player's pushes (a device takes one player's at a time).</summary>
		public void RegisterPushDevice(string regId, PlayerState player)
		{
			lock (pushDevices) pushDevices[regId] = player;
		}

		/// <summary>False when the id was not the player's.</summary>
		public bool UnregisterPushDevice(string regId, PlayerState player)
		{
			lock (pushDevices) return pushDevices.TryGetValue(regId, out PlayerState owner) && owner == player && pushDevices.Remove(regId);
		}

		/// <summary>The registration ids of the devices that take the player's pushes.</summary>
		public List<string> PushDevices(PlayerState player)
		{
			lock (pushDevices) return pushDevices.Where(d => d.Value == player).Select(d => d.Key).ToList();
		}
	}

	public partial class Handlers
	{
		// Result 0 is done; 1 is refused (no player signed in on this connection, no id, or not the player's id).
		public void OnPNRegisterMessage(PNRegisterMessage msg)
		{
			bool ok = client.Player != null && !string.IsNullOrEmpty(msg.Reg_id);
			if (ok) world.RegisterPushDevice(msg.Reg_id, client.Player);
			client.Send(new PNRegisterResponseMessage { Result_code = ok ? 0 : 1 });
		}

		public void OnPNUnRegisterMessage(PNUnRegisterMessage msg)
		{
			bool ok = client.Player != null && msg.Reg_id != null && world.UnregisterPushDevice(msg.Reg_id, client.Player);
			client.Send(new PNUnRegisterResponseMessage { Result_code = ok ? 0 : 1 });
		}
	}
}
