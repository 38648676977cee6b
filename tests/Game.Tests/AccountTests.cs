/*
 * End-to-end account tests that start a local game server through PlayerStart and drive the client
 * with typed commands (click and type through Program.Run). Each step waits with Engine.RunUntil
 * for a scene, dialog or shown text before the next command is typed. The tests then check the
 * client's UserContext against the server's own PlayerState, found by the session id the client
 * saved. The private helpers chain: RegisterByEmail runs a fresh start through the email sign-up
 * and record screen to the saloon, SaveCharacter opens the login select from MyDetail, and
 * EmailLogin fills the email screen once it shows. Every test stops its server in finally, so a
 * failed assertion does not leave it running for the next test.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class AccountTests
{
	/// <summary>
	/// Null when no scene manager exists yet or the current scene is of another type, so the waits
	/// can test it before any scene loads.
	/// </summary>
	static T Current<T>() where T : HNScene { return HNSceneManager.instance == null ? null : HNSceneManager.instance.currentScene as T; }

	/// <summary>
	/// A scene that is loaded but not enabled does not count as shown.
	/// </summary>
	static bool Shown<T>() where T : HNNGUIScene { return Current<T>() != null && Current<T>().Enable; }

	/// <summary>
	/// Matches a substring of any line of the show listing, so a text inside a longer label also
	/// counts.
	/// </summary>
	static bool Shows(string text) { return TypedInput.Show().Any(line => line.Contains(text)); }

	/// <summary>
	/// The saloon must be enabled and AccountManageScene gone, so a saloon still under the account
	/// screens does not count.
	/// </summary>
	static bool InSaloon() { return SaloonScene.instance != null && SaloonScene.instance.Enable && AccountManageScene.instance == null; }

	/// <summary>
	/// Needs both a dialog on screen and the text shown, since the alert flag alone doesn't say
	/// which message is up.
	/// </summary>
	static bool Dialog(string text) { return AlertDialogModule.CurrentAlerting && Shows(text); }

	/// <summary>
	/// Follows whichever session id the client last saved in PlayerPrefs, and can be null while the
	/// server holds no player for it.
	/// </summary>
	static PlayerState Me(GameServerHost server) { return server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID")); }

	/// <summary>The email screen's inputs, then its login-or-register button.</summary>
	static void EmailLogin(string email, string password)
	{
		Assert.True(Engine.RunUntil(() => Shown<SSOEmailLoginScene>()));
		Program.Run("type emailInput " + email);
		Program.Run("type passwordInput " + password);
		Program.Run("click LoginOrRegister");
	}

	/// <summary>A player who signs up with an email from the login select (a new start).</summary>
	static void RegisterByEmail(GameServerHost server, string email, string password)
	{
		PlayerStart.Start(server);
		Assert.True(Engine.RunUntil(() => Shown<SSOLoginSelectScene>()));
		Program.Run("click LoginEmail");
		EmailLogin(email, password);
		// The server doesn't know the email yet, so it offers a sign-up; OK confirms it, then the
		// account-ready dialog and the record screen with the address come before the saloon.
		Assert.True(Engine.RunUntil(() => Dialog("Sign up with it?")));
		Program.Run("click Button_OK");
		Assert.True(Engine.RunUntil(() => Dialog("Your account is ready.")));
		Program.Run("click Button_OK");
		Assert.True(Engine.RunUntil(() => Shown<SSOSignUpRecordScene>() && Shows("Account: " + email)));
		Program.Run("click Continue");
		Assert.True(Engine.RunUntil(InSaloon));
	}

	/// <summary>The anonymous player's save-character button in MyDetail opens the login select.</summary>
	static void SaveCharacter()
	{
		Program.Run("click PersonalDetail");
		Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene.GetType().Name == "MyDetailScene" && ((HNNGUIScene)HNSceneManager.instance.currentScene).Enable));
		Program.Run("click SaveCharacter");
		Assert.True(Engine.RunUntil(() => Shown<SSOLoginSelectScene>()));
	}

	[Fact]
	public void AnEmailRegistersAPlayerAndLogsInOnAnotherDevice()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.Start(server);
			Assert.True(Engine.RunUntil(() => Shown<SSOLoginSelectScene>()));
			Program.Run("click LoginEmail");
			EmailLogin("joe@example", "secret");
			// The address is refused with a dialog, and OK leaves the email screen shown for
			// another try.
			Assert.True(Engine.RunUntil(() => Dialog("That email address does not look right.")));
			Program.Run("click Button_OK");
			Assert.True(Engine.RunUntil(() => Shown<SSOEmailLoginScene>()));
			// A domain that can't be converted is refused once; the address corrected on the same screen goes on.
			EmailLogin("joe@exa..mple.com", "secret");
			Assert.True(Engine.RunUntil(() => Dialog("That email address does not look right.")));
			Program.Run("click Button_OK");
			EmailLogin("joe@example.com", "secret");
			Assert.True(Engine.RunUntil(() => Dialog("Sign up with it?")));
			// Declining leaves no account, so RegisterByEmail below restarts the client and meets
			// the same sign-up question.
			Program.Run("click Button_No thanks");

			RegisterByEmail(server, "joe@example.com", "secret");
			// The server's player for the saved session must be the one the client shows.
			long joe = Me(server).Player.Id;
			Assert.Equal(joe, UserContext.instance.me.Id);

			// Disconnecting and starting again stands for the second device; the same email then
			// goes straight to the saloon with the same player.
			SocketsManager.instance.DisconnectFromServer();
			PlayerStart.Start(server);
			Assert.True(Engine.RunUntil(() => Shown<SSOLoginSelectScene>()));
			Program.Run("click LoginEmail");
			EmailLogin("joe@example.com", "secret");
			Assert.True(Engine.RunUntil(InSaloon));
			Assert.Equal(joe, UserContext.instance.me.Id);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AnAnonymousPlayerSavesTheCharacterWithAnEmailAndLaterGoesBack()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			long me = UserContext.instance.me.Id;
			SaveCharacter();
			// LoginLater returns to the saloon with no account, so the character can be saved
			// again.
			Program.Run("click LoginLater");
			Assert.True(Engine.RunUntil(InSaloon));

			SaveCharacter();
			Program.Run("click LoginEmail");
			// A new email on this path goes straight to the record screen, with no sign-up
			// question as at a fresh start.
			EmailLogin("ann@example.com", "pw1");
			Assert.True(Engine.RunUntil(() => Shown<SSOSignUpRecordScene>() && Shows("Account: ann@example.com")));
			Program.Run("click Continue");
			// The record closes as after a sign-up.
			Assert.True(Engine.RunUntil(() => InSaloon() && !Shows("Account: ann@example.com")));
			Assert.Equal(me, UserContext.instance.me.Id);
			Assert.Equal(AccountUtils.SSO_SESSION_STATUS.NORMAL, AccountUtils.GetSSOSessionStatus());
			// The address is now taken by an account, and the availability check must answer with
			// status code 356.
			Assert.Contains("\"status_code\":356", server.Accounts.Answer("/account/check_email_available", "{\"email\":\"ann@example.com\"}"));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	/// <summary>An account made elsewhere, its player signed up on a plain TCP client.</summary>
	static long OtherAccountsPlayer(GameServerHost server, string email, string password)
	{
		// The account is made through the server's account answers, then a player is signed up
		// over a raw TCP connection; the loop drops messages until the sign-up response arrives,
		// so the player exists before its id is read.
		string session = (string)((Hashtable)MiniJSON.JsonDecode(server.Accounts.Answer("/account/create_account", "{\"email\":\"" + email + "\",\"password\":\"" + password + "\"}")))["session_id"];
		Connection other = new Connection(new TcpClient("127.0.0.1", server.Port));
		other.Send(new SSOSignUpMessage { Session_id = session, Username = "Other" });
		while (!(other.Receive() is SSOSignUpResponseMessage)) { }
		other.Close();
		return server.World.FindBySession(session).Player.Id;
	}

	[Fact]
	public void TheEmailOfAnotherAccountSwitchesToThatAccountsPlayer()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			long other = OtherAccountsPlayer(server, "other@example.com", "pw2");
			PlayerStart.NewPlayerInSaloon(server);
			SaveCharacter();
			Program.Run("click LoginEmail");
			EmailLogin("other@example.com", "pw2");
			// The email's account already has a player, so the client asks to switch; after Yes
			// both sides must use that player, once the server's state reaches FREE.
			Assert.True(Engine.RunUntil(() => Dialog("Switch to that character?")));
			Program.Run("click Button_Yes");
			Assert.True(Engine.RunUntil(InSaloon));
			Assert.Equal(other, UserContext.instance.me.Id);
			Assert.True(Engine.RunUntil(() => Me(server).State == PLAYER_STATE.FREE));
			Assert.Equal(other, Me(server).Player.Id);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AnAccountWithNoPlayerTakesTheAnonymousCharacter()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			// An account with no player: logging in to it gives the record screen, and the
			// anonymous player's id carries over.
			server.Accounts.Answer("/account/create_account", "{\"email\":\"empty@example.com\",\"password\":\"pw3\"}");
			PlayerStart.NewPlayerInSaloon(server);
			long me = UserContext.instance.me.Id;
			SaveCharacter();
			Program.Run("click LoginEmail");
			EmailLogin("empty@example.com", "pw3");
			Assert.True(Engine.RunUntil(() => Shown<SSOSignUpRecordScene>() && Shows("Account: empty@example.com")));
			Program.Run("click Continue");
			// Me is checked for null since the server may not yet link the saved session to a
			// player.
			Assert.True(Engine.RunUntil(() => InSaloon() && Me(server) != null && Me(server).State == PLAYER_STATE.FREE));
			Assert.Equal(me, Me(server).Player.Id);
			Assert.Equal(me, UserContext.instance.me.Id);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void SigningOutShowsTheLoginSelect()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			RegisterByEmail(server, "sam@example.com", "pw4");
			PlayerState sam = Me(server);
			Program.Run("click PersonalDetail");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene.GetType().Name == "MyDetailScene" && ((HNNGUIScene)HNSceneManager.instance.currentScene).Enable));
			Program.Run("click ChangeSettings");
			Assert.True(Engine.RunUntil(() => Shown<MainSettingsScene>()));
			Program.Run("click Account");
			Assert.True(Engine.RunUntil(() => Dialog("Log out of this account")));
			Program.Run("click Button_OK");
			Assert.True(Engine.RunUntil(() => Shown<SSOLoginSelectScene>()));
			// The server marks the player OFFLINE and the client drops its session status to NONE.
			Assert.Equal(PLAYER_STATE.OFFLINE, sam.State);
			Assert.Equal(AccountUtils.SSO_SESSION_STATUS.NONE, AccountUtils.GetSSOSessionStatus());

			Program.Run("click LoginLater");
			Assert.True(Engine.RunUntil(InSaloon));
			// LoginLater then makes a new anonymous player, not sam.
			Assert.NotEqual(sam.Player.Id, UserContext.instance.me.Id);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
	[Fact]
	public void AFacebookLoginSavesTheCharacterAndSignsInOnAnotherDevice()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			PlayerState me = Me(server);
			SaveCharacter();
			Program.Run("click LoginFacebook");
			// Facebook from the save path goes straight to the record screen, which shows the
			// player's Hn_id.
			Assert.True(Engine.RunUntil(() => Shown<SSOSignUpRecordScene>() && Shows("Player ID: " + me.Player.Hn_id)));
			Program.Run("click Continue");
			// Waits until the client shows 20 wampum, which the server's player must hold too.
			Assert.True(Engine.RunUntil(() => InSaloon() && UserContext.instance.me.Wampum == 20));
			Assert.Equal(20, me.Player.Wampum);
			Assert.Equal(AccountUtils.SSO_SESSION_STATUS.NORMAL, AccountUtils.GetSSOSessionStatus());

			SocketsManager.instance.DisconnectFromServer();
			PlayerStart.Start(server);
			Assert.True(Engine.RunUntil(() => Shown<SSOLoginSelectScene>()));
			Program.Run("click LoginFacebook");
			Assert.True(Engine.RunUntil(InSaloon));
			Assert.Equal(me.Player.Id, UserContext.instance.me.Id);
			// The second start signs in through Facebook without a record and leaves an expiry
			// date in PlayerPrefs.
			Assert.NotEmpty(PlayerPrefs.GetString("FB_EXPIRE_DATE"));

			// A login that already belongs to a character: the new player is asked to switch to it.
			SocketsManager.instance.DisconnectFromServer();
			FacebookAndroid.logout();
			PlayerStart.NewPlayerInSaloon(server);
			SaveCharacter();
			Program.Run("click LoginFacebook");
			Assert.True(Engine.RunUntil(() => Dialog("Switch to that character?")));

			// On a server that doesn't know the login, the login select's Facebook makes a new player: after the record, the
			// saloon without the login select.
			FacebookAndroid.logout();
			PlayerStart.Stop(server);
			server = PlayerStart.Server();
			PlayerStart.Start(server);
			Assert.True(Engine.RunUntil(() => Shown<SSOLoginSelectScene>()));
			Program.Run("click LoginFacebook");
			Assert.True(Engine.RunUntil(() => Shown<SSOSignUpRecordScene>() && Shows("Player ID: " + Me(server).Player.Hn_id)));
			Program.Run("click Continue");
			Assert.True(Engine.RunUntil(InSaloon));
			// LoginLater must not have been offered in the listing after the record.
			Assert.DoesNotContain("[click] LoginLater", TypedInput.Show());
		}
		finally
		{
			// Logged out in finally as well, so the Facebook login does not carry into later
			// tests.
			FacebookAndroid.logout();
			PlayerStart.Stop(server);
		}
	}
	[Fact]
	public void AfterPracticeTheNewPlayerPicksAGenderAndAFreeName()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			OtherAccountsPlayer(server, "other@example.com", "pw5");
			PlayerStart.NewPlayerInSaloon(server);
			// What the tutorial's last practice step calls.
			AppController.instance.PrepareSignUp();
			// Waits for both gender avatars to be shown and every SignUpCharacter ready, so the
			// click lands on a shown avatar.
			Assert.True(Engine.RunUntil(() => Shows("] female/AvatarBoxCollider") && Shows("] male/AvatarBoxCollider") && Object.FindObjectsOfType(typeof(SignUpCharacter)).All(c => ((SignUpCharacter)c).ReadyToShow)));
			Program.Run("click female/AvatarBoxCollider");
			Program.Run("type inputScript other");
			Program.Run("click Button - Confirm");
			// other is the name of the player signed up for the other account, so it is refused.
			Assert.True(Engine.RunUntil(() => Dialog("The name other is taken.")));
			Program.Run("click Button_OK");
			Program.Run("type inputScript Calamity");
			Program.Run("click Button - Confirm");
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable && UserContext.instance.me.Name == "Calamity"));
			// The saloon's detail tab shows the signed-up player's silver and energy, as the server holds them.
			Engine.RunUntil(() => TypedInput.Show().Contains("500"));
			System.Collections.Generic.List<string> shown = TypedInput.Show();
			Assert.Contains("500", shown);
			// Energy is shown as a value followed by a separate /5 text, so the entry just before
			// /5 must be 5.
			Assert.Equal("5", shown[shown.IndexOf("/5") - 1]);
			Assert.True(UserContext.instance.me.Is_female);
			Assert.Equal("Calamity", Me(server).Player.Name);
			Assert.True(Me(server).Player.Is_female);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
}
