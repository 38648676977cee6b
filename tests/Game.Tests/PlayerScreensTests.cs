/*
 * Exercises the player screens against a local game server: opponent details, the journal, my
 * details, settings and the daily surprise. Extra players join through SecondPlayer, a raw TCP
 * connection that signs up with the game's own messages. The client's own player comes from
 * NewPlayerInSaloon or from ReturningPlayer. ReturningPlayer saves a session in a temporary prefs
 * folder, lets a callback change the player on the server, and starts the client again so the
 * change is loaded at sign-in. Tests click by object name, wait with Engine.RunUntil on the
 * Current, Shown and Shows helpers, and check the server's record through Me.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class PlayerScreensTests
{
	/// <summary>
	/// Holds the extra players' connections; the journal test sends its messages through the latest
	/// one.
	/// </summary>
	static readonly System.Collections.Generic.List<Connection> others = new System.Collections.Generic.List<Connection>();

	/// <summary>Another player, signed up on a plain TCP client that sends the game's own messages, in the saloon.</summary>
	static PlayerState SecondPlayer(GameServerHost server, string name)
	{
		// An anonymous session is first taken from the accounts endpoint, then used to sign up
		// over TCP. The loop discards every message until the sign-up answer arrives, so the
		// player exists on the server before the lookup.
		string session = (string)((Hashtable)MiniJSON.JsonDecode(server.Accounts.Answer("/account/anonymous_session", "{}")))["session_id"];
		Connection other = new Connection(new TcpClient("127.0.0.1", server.Port));
		other.Send(new SSOSignUpMessage { Session_id = session, Username = name });
		while (!(other.Receive() is SSOSignUpResponseMessage)) { }
		others.Add(other);
		return server.World.FindBySession(session);
	}

	static PlayerState Me(GameServerHost server) { return server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID")); }

	/// <summary>
	/// Null when there is no manager yet or the current scene is another type, so Shown can be
	/// polled during start-up.
	/// </summary>
	static T Current<T>() where T : HNScene { return HNSceneManager.instance == null ? null : HNSceneManager.instance.currentScene as T; }

	static bool Shown<T>() where T : HNNGUIScene { return Current<T>() != null && Current<T>().Enable; }

	/// <summary>
	/// Matches substrings, so a label only needs to contain the text.
	/// </summary>
	static bool Shows(string text) { return TypedInput.Show().Any(line => line.Contains(text)); }

	/// <summary>A new player in the saloon, whom the server then changes: the next start signs in with the saved session.</summary>
	static string ReturningPlayer(GameServerHost server, Action<TPlayer> change)
	{
		// Prefs go to a fresh folder that is returned to the caller, so a later start with it
		// signs in as the same player.
		string prefs = Directory.CreateTempSubdirectory("prefs-").FullName;
		PlayerStart.Start(server, prefs);
		Assert.True(Engine.RunUntil(() => Shown<SSOLoginSelectScene>()));
		Program.Run("click LoginLater");
		Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable));
		change(Me(server).Player);
		// The change is made on the server while the client is connected; disconnecting and
		// starting again with the same prefs makes the client load the changed player.
		SocketsManager.instance.DisconnectFromServer();
		PlayerStart.Start(server, prefs);
		// Waits until a Practice object exists as well as an enabled saloon before the test taps
		// characters.
		Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && UnityEngine.Object.FindObjectOfType<Practice>() != null && SaloonScene.instance.Enable));
		return prefs;
	}

	static void TapCharacter(long playerId)
	{
		// The opponent's character is listed under a path such as Opponent_1002/...; on failure,
		// every shown line is printed.
		Assert.True(Engine.RunUntil(() => Shows("] Opponent_" + playerId + "/")), string.Join("\n", TypedInput.Show()));
		Program.Run("click Opponent_" + playerId + "/male");
	}

	[Fact]
	public void AnOpponentsDetailShitlistsBlocksAndStealsAndTheJournalTellsTheOpponent()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState bob = SecondPlayer(server, "Bob");
			// Level 4 lifts the locks that the next test shows on the same buttons for a new
			// player.
			ReturningPlayer(server, p => p.Level = 4);
			TapCharacter(bob.Player.Id);
			Assert.True(Engine.RunUntil(() => Shown<OpponentDetailScene>() && Shows("Bob")));

			// Each click toggles the shitlist; the scene's flag and the server's list are checked
			// after each one.
			Program.Run("click ShitlistButton");
			Assert.True(Engine.RunUntil(() => Current<OpponentDetailScene>().shitlisted && Current<OpponentDetailScene>().Enable));
			Assert.Contains(bob.Player.Id, Me(server).Shitlist);
			Program.Run("click ShitlistButton");
			Assert.True(Engine.RunUntil(() => !Current<OpponentDetailScene>().shitlisted && Current<OpponentDetailScene>().Enable));

			Program.Run("click BlockButton");
			Assert.True(Engine.RunUntil(() => Current<OpponentDetailScene>().blocked && AlertDialogModule.CurrentAlerting && Shows("Blocked")));
			Assert.Contains(bob.Player.Id, Me(server).Blocked);

			Program.Run("click StealGoldButton");
			// Stealing moves 50: the thief goes to 550, the victim from 500 to 450, and energy
			// ends at 4. The victim's journal lists newest first, so the theft is at 0 and the
			// earlier shitlisting at 1.
			Assert.True(Engine.RunUntil(() => UserContext.instance.me.Money == 550 && TypedInput.Show().Contains("450")));
			Assert.Equal(450, bob.Player.Money);
			Assert.Equal(4, Me(server).Player.Energy);
			Assert.Contains("stole $50 from you", bob.Journals[0].Desc);
			Assert.Contains("put you on their shitlist", bob.Journals[1].Desc);

			// With no energy left nothing is taken, and the server says why.
			Me(server).Player.Energy = 0;
			Program.Run("click Button_OK");
			Program.Run("click StealGoldButton");
			Assert.True(Engine.RunUntil(() => Shows("You need energy to steal")));
			Assert.Equal(450, bob.Player.Money);

			// The saloon's detail tab shows the thief's silver and energy.
			Program.Run("click Button_OK");
			Program.Run("click Back");
			Assert.True(Engine.RunUntil(() => SaloonScene.instance.Enable && Shows("550")));
			System.Collections.Generic.List<string> shown = TypedInput.Show();
			// Energy shows as two labels, the value and then /5, so the label just before /5 is
			// read.
			Assert.Equal("4", shown[shown.IndexOf("/5") - 1]);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AnOpponentsDetailLocksItsButtonsBelowTheirLevels()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState bob = SecondPlayer(server, "Bob");
			PlayerStart.NewPlayerInSaloon(server);
			TapCharacter(bob.Player.Id);
			Assert.True(Engine.RunUntil(() => Shown<OpponentDetailScene>() && Shows("Bob")));

			// One button a handler, the editor's, each locked at level 1 and showing its lock.
			foreach (string button in new[] { "ShitlistButton", "BlockButton", "StealGoldButton" })
			{
				// Each button shows only its Lock child as clickable, never the bare button name,
				// and no label starting with Block is clickable either.
				Assert.Contains("[click] " + button + "/Lock", TypedInput.Show());
				Assert.DoesNotContain("[click] " + button, TypedInput.Show());
			}
			Assert.DoesNotContain("[click] Block", TypedInput.Show());
			Program.Run("click ShitlistButton");
			// With a 60-frame limit RunUntil has to time out: clicking a locked button sends
			// nothing to the server.
			Assert.False(Engine.RunUntil(() => Me(server).Shitlist.Count > 0, 60));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void TheJournalListsWhatOthersDidAndAnEntryOpensThatPlayer()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			PlayerState bob = SecondPlayer(server, "Bob");
			// Through the raw connection the second player steals from the client's player and
			// shitlists them, which makes two journal entries on the server.
			others.Last().Send(new StealMoneyMessage { Opponent_id = Me(server).Player.Id });
			others.Last().Send(new ShitlistAddPlayerMessage { Player_id = Me(server).Player.Id });
			Assert.True(Engine.RunUntil(() => Me(server).Journals.Count == 2));

			Program.Run("click PersonalDetail");
			// MyDetailScene is matched by its type name.
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene.GetType().Name == "MyDetailScene" && ((HNNGUIScene)HNSceneManager.instance.currentScene).Enable));
			Program.Run("click ViewJournal");
			Assert.True(Engine.RunUntil(() => Shown<JournalScene>() && Shows("Bob stole $50 from you.") && Shows("Bob put you on their shitlist.")), string.Join("\n", TypedInput.Show()));
			// Journal entries are clickable as Content_001_...; the first one found is clicked by
			// turning its listing back into a command.
			string entry = TypedInput.Show().First(line => line.StartsWith("[click] Content_001_"));
			Program.Run(entry.Replace("[click]", "click"));
			Assert.True(Engine.RunUntil(() => Shown<OpponentDetailScene>() && Current<OpponentDetailScene>().playerInfo.Id == bob.Player.Id));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	static bool MyDetailShown() { return HNSceneManager.instance.currentScene.GetType().Name == "MyDetailScene" && ((HNNGUIScene)HNSceneManager.instance.currentScene).Enable; }

	[Fact]
	public void MyDetailsButtonsOpenTheirScreensAndComeBack()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			Program.Run("click PersonalDetail");
			Assert.True(Engine.RunUntil(() => MyDetailShown() && Shows(UserContext.instance.me.Name)));
			// Each pair is a button and the type name of the scene it opens; Back must return to
			// my details every time, and the button name is the failure message.
			foreach (string[] button in new[] { new[] { "ViewJournal", "JournalScene" }, new[] { "ChangeSettings", "MainSettingsScene" }, new[] { "CreateAGang", "CreateGangScene" }, new[] { "JoinAGang", "SelectGangScene" } })
			{
				Program.Run("click " + button[0]);
				Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene.GetType().Name == button[1] && ((HNNGUIScene)HNSceneManager.instance.currentScene).Enable), button[0]);
				Program.Run("click Back");
				Assert.True(Engine.RunUntil(MyDetailShown), button[0]);
			}
			// SaveCharacter leads to the sign-in choice; LoginLater then returns to the saloon
			// with no account screen left.
			Program.Run("click SaveCharacter");
			Assert.True(Engine.RunUntil(() => Shown<SSOLoginSelectScene>()));
			Program.Run("click LoginLater");
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable && AccountManageScene.instance == null));

			// Help shows the instructions page; the page's back returns to the saloon.
			Program.Run("click PersonalDetail");
			Assert.True(Engine.RunUntil(MyDetailShown));
			Program.Run("click Help");
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<WebViewObject>() != null));
			// Help loads the local host's FAQ page into a web view.
			Assert.Equal("http://127.0.0.1/faq/ios/en", UnityEngine.Object.FindObjectOfType<WebViewObject>().LoadedUrl);
			Program.Run("click PageBack");
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable));
			Program.Run("click PersonalDetail");
			Assert.True(Engine.RunUntil(MyDetailShown));
			Program.Run("click Back");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is SaloonScene && SaloonScene.instance.Enable));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void TheSettingsCreditsNotificationsAndAimingScreensWork()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			Program.Run("click PersonalDetail");
			Assert.True(Engine.RunUntil(MyDetailShown));
			Program.Run("click ChangeSettings");
			Assert.True(Engine.RunUntil(() => Shown<MainSettingsScene>()));
			// The checkbox flips the stored sound setting; only the change is checked, not the new
			// value.
			float sound = UserContext.instance.soundEffectsSetting;
			Program.Run("click soundEffectsCheckbox");
			Assert.NotEqual(sound, UserContext.instance.soundEffectsSetting);

			foreach (string screen in new[] { "Credits", "GunAimingControls" })
			{
				Program.Run("click " + screen);
				// Each of these buttons must open some scene other than main settings, and Back
				// must return to it.
				Assert.True(Engine.RunUntil(() => !(HNSceneManager.instance.currentScene is MainSettingsScene) && ((HNNGUIScene)HNSceneManager.instance.currentScene).Enable), screen);
				Program.Run("click Back");
				Assert.True(Engine.RunUntil(() => Shown<MainSettingsScene>()), screen);
			}

			// The notification settings come from the server, and a switch turned off stays off there.
			Program.Run("click PushNotifications");
			Assert.True(Engine.RunUntil(() => Shown<NotiSettingsScene>() && Shows("Friend Invitation")));
			// The checkbox is found by its item's label, then clicked by a path built from the
			// name of the checkbox's grandparent.
			GameObject invitation = UnityEngine.Object.FindObjectsOfType(typeof(NotiItemController)).Cast<NotiItemController>().First(i => i.descLabel.text == "Friend Invitation").checkbox.gameObject;
			Assert.True(invitation.GetComponent<UICheckbox>().isChecked);
			Program.Run("click " + invitation.transform.parent.parent.name + "/checkboxGroup/checkbox");
			// Unchecking saves FRIEND_INVITATION in the player's off list on the server; reopening
			// the screen reads it back unchecked.
			Assert.True(Engine.RunUntil(() => Me(server).OffApns.Contains(APNS_TYPE.FRIEND_INVITATION)));
			Program.Run("click Back");
			Assert.True(Engine.RunUntil(() => Shown<MainSettingsScene>()));
			Program.Run("click PushNotifications");
			Assert.True(Engine.RunUntil(() => Shown<NotiSettingsScene>() && Shows("Friend Invitation")));
			Assert.False(UnityEngine.Object.FindObjectsOfType(typeof(NotiItemController)).Cast<NotiItemController>().First(i => i.descLabel.text == "Friend Invitation").checkbox.isChecked);
			Program.Run("click Back");
			Assert.True(Engine.RunUntil(() => Shown<MainSettingsScene>()));

			// Another language asks first: Cancel keeps the checkboxes on English, Confirm signs in again in it.
			MainSettingsViewController settings = (MainSettingsViewController)Current<MainSettingsScene>().viewController;
			Program.Run("click arabicCheckbox");
			Assert.True(Engine.RunUntil(() => AlertDialogModule.CurrentAlerting && Shows("The game will restart in the new language.")));
			Program.Run("click Button_Cancel");
			// Cancel leaves English checked and Arabic unchecked, with the alert closed.
			Assert.True(Engine.RunUntil(() => settings.englishCheckbox.isChecked && !settings.arabicCheckbox.isChecked && !AlertDialogModule.CurrentAlerting));
			Program.Run("click arabicCheckbox");
			Assert.True(Engine.RunUntil(() => AlertDialogModule.CurrentAlerting && Shows("The game will restart in the new language.")));
			Program.Run("click Button_Confirm");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is SaloonScene && SaloonScene.instance.Enable));
			// Confirm restarts into the saloon with the language saved as ar.
			Assert.Equal("ar", UserContext.GetUserLanguage());
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void TheWildcatWithNoEnergyLeftShowsTheExhaustedScreen()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			// Energy 0 is loaded at sign-in, so tapping the wildcat opens the exhausted screen;
			// JustWait returns to the saloon.
			ReturningPlayer(server, p => p.Energy = 0);
			Program.Run("click WildcatCharacter/male");
			Assert.True(Engine.RunUntil(() => Shown<ExhaustedScene>()));
			Program.Run("click JustWait");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is SaloonScene && SaloonScene.instance.Enable));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
	[Fact]
	public void AnOpponentsDetailAppliesToTheirGangAndALeaderInvitesAPlayerInNoGang()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState ann = SecondPlayer(server, "Ann"), bob = SecondPlayer(server, "Bob");
			// The gang takes SOLICIT_REQUIRED, and JoinGang leaves an application from the
			// client's player in its list.
			server.World.CreateGang(ann, "Wild Bunch", "WB", "", GANG_TYPE.SOLICIT_REQUIRED, out Gang wildBunch);
			string prefs = ReturningPlayer(server, p => { });
			TapCharacter(ann.Player.Id);
			Assert.True(Engine.RunUntil(() => Shown<OpponentDetailScene>() && Shows("Wild Bunch") && Shows("[click] JoinGang")));
			Program.Run("click JoinGang");
			Assert.True(Engine.RunUntil(() => Shown<OpponentDetailScene>() && !Shows("[click] JoinGang")));
			Assert.Contains(wildBunch.Applications, a => a.Player_id == Me(server).Player.Id);

			// With a gang of my own, a player in no gang is invited (the server keeps the invitation).
			server.World.CreateGang(Me(server), "Daltons", "DLT", "", GANG_TYPE.SELECTIVE, out Gang daltons);
			// Starting the client again loads the player with the gang just made.
			SocketsManager.instance.DisconnectFromServer();
			PlayerStart.Start(server, prefs);
			TapCharacter(bob.Player.Id);
			Assert.True(Engine.RunUntil(() => Shown<OpponentDetailScene>() && Shows("Bob") && Shows("[click] SendInvitation")));
			Program.Run("click SendInvitation");
			Assert.True(Engine.RunUntil(() => Shown<OpponentDetailScene>() && !Shows("[click] SendInvitation")));
			// A second invite made on the server answers ALREADY_SEND_INVITATION, so the client's
			// invitation was stored.
			Assert.Equal(GANG_INVITE_CODE.ALREADY_SEND_INVITATION, server.World.Invite(Me(server), bob.Player.Id));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
	[Fact]
	public void AfterAPlayTheDailySurpriseOfTheSignInShowsAndItsRewardIsCollected()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			string prefs = ReturningPlayer(server, p => { });
			// The daily surprise arrives at sign-in but waits until after a play to be shown.
			Assert.NotNull(UserContext.instance.dailySurpriseItem);
			// A play: challenged in the saloon, the player runs, and the result's button leads back there.
			SecondPlayer other = new SecondPlayer(server, "Bob");
			// The challenge is only sent once the player is FREE on the server.
			Assert.True(Engine.RunUntil(() => Me(server).State == PLAYER_STATE.FREE));
			other.Send(new ChallengeMessage { Opponent_id = Me(server).Player.Id });
			Assert.True(Engine.RunUntil(() => Shows("[click] Button - Run")));
			Program.Run("click Button - Run");
			Assert.True(Engine.RunUntil(() => DuelResult.instance != null && DuelResult.instance.Enable && Shows("[click] CollectRewardBtn")));
			Program.Run("click CollectRewardBtn");
			// Collect on the duel result opens the daily surprise; collecting there brings money
			// to 600 and closes the scene.
			Assert.True(Engine.RunUntil(() => Shown<DailySurpriseScene>() && Shows("5")));
			other.Close();
			Program.Run("click CollectRewardBtn");
			Assert.True(Engine.RunUntil(() => DailySurpriseScene.instance == null && SaloonScene.instance.Enable && Shows("600")));
			Assert.Equal(600, Me(server).Player.Money);

			// Taken today: the next sign-in brings none.
			SocketsManager.instance.DisconnectFromServer();
			PlayerStart.Start(server, prefs);
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable));
			// A second sign-in on the same day brings no surprise item.
			Assert.Null(UserContext.instance.dailySurpriseItem);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
}
