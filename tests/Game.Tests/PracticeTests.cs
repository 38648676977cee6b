/*
 * Drives a new player from the saloon into the practice duel and back out through its run button,
 * using typed input against a local game server. The server is stopped in the finally block even
 * when an assertion fails.
 */
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class PracticeTests
{
	static bool Shows(string text) { return TypedInput.Show().Contains(text); }

	[Fact]
	public void ThePracticeTargetOpensThePracticeDuelAndItsRunButtonReturnsToTheSaloonWithoutTheServer()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			Program.Run("drag 67 480 400 480");
			// The drag scrolls the street until the practice target's tap line appears among what
			// the screen shows.
			Assert.True(Engine.RunUntil(() => TypedInput.Show().Exists(line => line.StartsWith("[tap ") && line.EndsWith("] Target"))));
			Program.Run("click Target");
			// The practice scene must be running and its run button must be listed before the test
			// goes on.
			Assert.True(Engine.RunUntil(() => DuelManager.duelScene is PracticeDuelScene practice && practice.Running && Shows("[click] Run(Clone)/btnGroup/Run")));
			// The run button takes a touch two seconds after the duel began.
			Engine.Tick(90);
			Program.Run("click Run(Clone)/btnGroup/Run");
			// The run counts as back in the saloon only once the saloon takes touches and the
			// shared duel context has been cleared.
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable && DuelContext.instance == null));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
}
