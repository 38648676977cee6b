// Stand-in for the game server: the tutorial's progress. A new player starts at the tutorial's first step, the server
// keeps the step the client last reached (by name: "aim_1", "end") and hands it back with the player's info; the level
// the tutorial's wildcat win brings (level 2) and its reward. Rules of the stand-in, not the real server's.
using System;

namespace GameServerStandIn
{
	public partial class PlayerState
	{
		/// <summary>The tutorial step the client reached, by its name ("end": done).</summary>
		public string TutorialStep;
	}

	public partial class World
	{
		/// <summary>Where a new player starts the tutorial: at its first step ("end" starts new players with it done).</summary>
		public string NewPlayerTutorialStep = "intro";

		/// <summary>What the tutorial's end (level 2) gives: as a level won in a duel, money and hit points.</summary>
		public const int Level2Silver = 100, Level2Wampum = 1;
		public const short Level2Hp = 10;
	}

	public partial class Handlers
	{
		public void OnSetHNUTutorialFixedStepMessage(SetHNUTutorialFixedStepMessage msg)
		{
			if (client.Player != null && !string.IsNullOrEmpty(msg.Step)) client.Player.TutorialStep = msg.Step;
		}

		/// <summary>A player under level 2 goes up to it with its reward; one already there gets nothing more.</summary>
		public void OnUpToLevel2Message(UpToLevel2Message msg)
		{
			TPlayer me = client.Player?.Player;
			if (me == null) return;
			UpToLevel2ResponseMessage answer = new UpToLevel2ResponseMessage { Reward_silver = 0, Reward_wampum = 0, Hp_increase = 0 };
			lock (world)
			{
				if (me.Level < 2)
				{
					me.Level = 2;
					me.Money += World.Level2Silver;
					me.Wampum += World.Level2Wampum;
					me.Life += World.Level2Hp;
					me.Collected_level_bounty = 0;
					me.Level_bounty = World.LevelBounty(me.Level);
					answer = new UpToLevel2ResponseMessage { Reward_silver = World.Level2Silver, Reward_wampum = World.Level2Wampum, Hp_increase = World.Level2Hp };
				}
			}
			client.Send(answer);
		}
	}
}
