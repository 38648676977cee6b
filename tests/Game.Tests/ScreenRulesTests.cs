/*
 * Tests client rules in isolation: which weapon state changes are allowed, what a duel context
 * keeps and applies from a result, how the server list picks and drops nodes, and the item
 * catalogue's disk cache. It also checks that enum values sent under the server's names pass
 * checks written with other names. SignIn and Restart set up the shared state these tests rely on.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ScreenRulesTests
{
	/// <summary>
	/// Redirects standard output while the action runs and returns what was written. The previous
	/// writer is restored in finally, even if the action throws. Tests look in this text for "Msg:
	/// " lines naming the messages that were sent.
	/// </summary>
	static string CaptureLog(System.Action action)
	{
		TextWriter old = System.Console.Out;
		StringWriter log = new StringWriter();
		System.Console.SetOut(log);
		try { action(); } finally { System.Console.SetOut(old); }
		return log.ToString();
	}

	/// <summary>
	/// Gives each test a fresh engine, an empty temporary prefs folder, and the socket and mission
	/// managers. It also creates a user context for a player with the given id, level 3 and 100
	/// money. Later asserts compare against these values.
	/// </summary>
	static void SignIn(long id)
	{
		Engine.Reset();
		PlayerPrefs.Folder = Directory.CreateTempSubdirectory().FullName;
		new GameObject("Sockets").AddComponent<SocketsManager>();
		new GameObject("Missions").AddComponent<MissionManager>();
		new UserContext(new HNPlayer { Id = id, Level = 3, Money = 100 });
	}

	[Fact]
	public void WeaponMovesOnlyAlongTheDefaultTransitionsAndItsCallbacks()
	{
		Engine.Reset();
		Weapon gun = new GameObject("Gun").AddComponent<Weapon>();
		gun.stateTransitions = WeaponUtils.GetDefaultStateTransitions();
		gun.state = gun.GetStartState();
		// The callback on Ready to PressTrigger is replaced so the test can see it run. ToState
		// returns false and leaves the state alone when a move is not in the table.
		bool ran = false;
		((Hashtable)gun.stateTransitions[WeaponState.Ready])[WeaponState.PressTrigger] = new WeaponUtils.StateTranstionCallback(() => ran = true);

		Assert.True(gun.ToState(WeaponState.PressTrigger) && ran);
		// From PressTrigger there is no move to ReloadStarting, so this call fails and the next
		// moves start from PressTrigger.
		Assert.False(gun.ToState(WeaponState.ReloadStarting));
		Assert.True(gun.ToState(WeaponState.ReleaseTrigger) && gun.ToState(WeaponState.ReadyNormal));
		Assert.True(gun.ToState(WeaponState.SHOOTING) && gun.ToState(WeaponState.ReadyNormal));

		// Each reload step is allowed from the one before it, and FIRING is refused at every one
		// of them.
		foreach (WeaponState reload in new[] { WeaponState.RELOAD_BEGIN, WeaponState.RELOADING, WeaponState.ReloadSpining })
		{
			Assert.True(gun.ToState(reload));
			Assert.False(gun.ToState(WeaponState.FIRING));
		}
		// ReloadSpining cannot jump to ReloadEnding. The failed call leaves the state in place,
		// and Reloading, RELOAD_END and NORMAL then follow from it.
		Assert.False(gun.ToState(WeaponState.ReloadEnding));
		Assert.Equal(WeaponState.ReloadSpining, gun.state);
		Assert.True(gun.ToState(WeaponState.Reloading) && gun.ToState(WeaponState.RELOAD_END) && gun.ToState(WeaponState.NORMAL));

		((Hashtable)gun.stateTransitions[WeaponState.Ready])[WeaponState.Shooting] = new WeaponUtils.StateTranstionCallback(() => false);
		// A callback that returns false blocks a move that is in the table, so the state is still
		// Ready afterwards.
		Assert.False(gun.ToState(WeaponState.Shooting));
		Assert.Equal(WeaponState.Ready, gun.state);
	}

	[Fact]
	public void DuelContextKeepsThePlayerFromBeforeTheDuelAndAppliesOnlyMySideOfTheResult()
	{
		// Grant hp is max hp less base hp, floored at zero. Mine is 600 - 500 = 100; the
		// opponent's is 450 - 500, which gives 0 rather than -50.
		SignIn(7);
		DuelContext.instance = new DuelContext();
		HNMessageHandler.instance.SetDuelData(new DuelStartMessage
		{
			My_data = new TPlayerData { Base_hp = 500, Max_hp = 600 },
			Opponent_data = new TPlayerData { Base_hp = 500, Max_hp = 450 }
		});
		DuelContext context = DuelContext.instance;
		Assert.Equal(100, context.myGrantHp);
		Assert.Equal(0, context.opponentGrantHp);

		// The signed-in player, id 7, is the loser. Only the loser's level and money and the
		// updated item may reach the user context, never the winner's values.
		HNMessageHandler.instance.OnDuelResult2Message(new DuelResult2Message
		{
			Winner = new TPlayer { Id = 9, Level = 8, Money = 900 },
			Loser = new TPlayer { Id = 7, Level = 4, Money = 80 },
			Updated_items = new List<TPlayerItem> { new TPlayerItem { Slug = "rusty-revolver", Mastery_point = 5 } }
		});
		// Applying the result twice must leave the same values as applying it once.
		context.UpdateUserContext();
		context.UpdateUserContext();
		Assert.Equal(4, UserContext.instance.me.Level);
		Assert.Equal(80, UserContext.instance.me.Money);
		Assert.Equal(5, UserContext.instance.GetPlayerItem("rusty-revolver").Mastery_point);
		// The context's own copy of the player keeps level 3 and money 100 from before the duel.
		Assert.Equal(3, context.me.Level);
		Assert.Equal(100, context.me.Money);

		DuelContext.Reset();
		Assert.Null(DuelContext.instance);
	}

	[Fact]
	public void ServerListManagerKeepsItsNodeAndMovesToAnotherWhenItIsRemoved()
	{
		SignIn(7);
		// Three broker addresses are saved with an expiry five minutes ahead, so the manager reads
		// them from prefs and needs no fetch.
		Hashtable brokers = new Hashtable { { "10.0.0.1:9090", 1 }, { "10.0.0.2:9090", 1 }, { "10.0.0.3:9090", 1 } };
		UserContext.SaveServerListDataAndExpires(brokers, System.DateTime.Now.AddMinutes(5).Ticks);
		ServerListManager servers = new GameObject("Servers").AddComponent<ServerListManager>();

		Assert.False(servers.NeedFetchList());
		Server first = servers.GetNode();
		Assert.True(brokers.ContainsKey(first.Addr));
		// GetNode keeps returning the same node object until that node is removed.
		Assert.Same(first, servers.GetNode());

		// RemoveNode also drops the node from the saved list. A manager created afterwards reads
		// prefs and lands on the same remaining node.
		servers.RemoveNode();
		Server second = servers.GetNode();
		Assert.NotEqual(first.Addr, second.Addr);
		Assert.False(UserContext.GetServerList().ContainsKey(first.Addr));
		ServerListManager restarted = new GameObject("Restarted").AddComponent<ServerListManager>();
		Assert.False(restarted.NeedFetchList());
		Assert.Equal(second.Addr, restarted.GetNode().Addr);

		// Removing the last two nodes empties the ring. GetNode then returns null and a fresh list
		// must be fetched.
		servers.RemoveNode();
		servers.GetNode();
		servers.RemoveNode();
		Assert.Null(servers.GetNode());
		Assert.True(servers.ConsistentHashIsEmpty());
		Assert.True(servers.NeedFetchList());
	}

	/// <summary>
	/// Resets the catalogue manager's private static fields through reflection, setting the int to
	/// 0 and the others to null. The next RefreshVersion then behaves like a fresh start and has to
	/// consult the disk cache.
	/// </summary>
	static void Restart()
	{
		foreach (string name in new[] { "itemConfig", "localData", "localVersion" })
		{
			FieldInfo field = typeof(ItemConfigManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
			field.SetValue(null, field.FieldType == typeof(int) ? (object)0 : null);
		}
	}

	/// <summary>
	/// Builds a catalogue answer with one weapon, a single level 1 damage value, and empty lists
	/// for every other item kind. previous is the version this answer is a change from.
	/// </summary>
	static GetItemConfigResponseMessage Catalogue(int version, int previous, string weapon, int damage)
	{
		TWeaponItem item = new TWeaponItem
		{
			Base_info = new TItemBase { Slug = weapon },
			Levels = new List<TWeaponLevel> { new TWeaponLevel { Level = 1, Damage = damage } }
		};
		return new GetItemConfigResponseMessage
		{
			Latest_version = version, Prev_client_data_version = previous, Settings = new ItemSettings(),
			Energy_refill_items = new List<TEnergyRefillItem>(), Change_attribute_items = new List<TChangeAttributeItem>(),
			Dress_items = new List<TDressItem>(), Safe_items = new List<TSafeItem>(), Secondary_items = new List<TSecondaryItem>(),
			Indian_items = new List<TIndianItem>(), Weapon_items = new List<TWeaponItem> { item }, Dummy_items = new List<TDummyItem>()
		};
	}

	[Fact]
	public void ItemConfigCacheReadsBackWhatItSavedSoOnlyChangesAreAskedFor()
	{
		SignIn(7);
		Restart();
		// With nothing cached, refreshing to version 5 must ask the server for the catalogue.
		Assert.Contains("Msg: GetItemConfigMessage", CaptureLog(() => ItemConfigManager.RefreshVersion(5)));
		ItemConfigManager.OnGetItemConfigResponseMessage(Catalogue(5, 0, "rusty-revolver", 21));

		// After a restart the saved version 5 matches. No catalogue request goes out, only the
		// player items request, and the damage of 21 is read from disk.
		Restart();
		string log = CaptureLog(() => ItemConfigManager.RefreshVersion(5));
		Assert.DoesNotContain("Msg: GetItemConfigMessage", log);
		Assert.Contains("Msg: GetPlayerItemsMessage", log);
		Assert.Equal(5, ItemConfigManager.Version);
		Assert.Equal(21, ItemConfigManager.GetWeaponLevelConfig("rusty-revolver", 1).Damage);

		// Version 6 arrives as a change from 5 that adds a second weapon. After another restart
		// both weapons read back, so the change was merged into the saved catalogue rather than
		// replacing it.
		Restart();
		ItemConfigManager.RefreshVersion(6);
		ItemConfigManager.OnGetItemConfigResponseMessage(Catalogue(6, 5, "sawed-shotgun", 40));
		Restart();
		ItemConfigManager.RefreshVersion(6);
		Assert.Equal(21, ItemConfigManager.GetWeaponLevelConfig("rusty-revolver", 1).Damage);
		Assert.Equal(40, ItemConfigManager.GetWeaponLevelConfig("sawed-shotgun", 1).Damage);

		// The cache file is overwritten with bytes that cannot be read back as a catalogue. The
		// refresh must then ask for the full catalogue again and delete the file.
		string file = Application.persistentDataPath + "/ItemConfig.txt";
		File.WriteAllBytes(file, new byte[] { 15, 0, 3 });
		Restart();
		Assert.Contains("Msg: GetItemConfigMessage", CaptureLog(() => ItemConfigManager.RefreshVersion(6)));
		Assert.False(File.Exists(file));
	}

	/// <summary>
	/// Encodes the message into a packet and decodes it again, so enum values pass through their
	/// wire form exactly as they would from the server.
	/// </summary>
	static T OverTheWire<T>(T msg) where T : class
	{
		return ThriftUtils.DecodeMessage(ThriftUtils.EncodeMessage(msg)) as T;
	}

	// The server names a free player FREE and a gun WEAPON_ITEM; the screens check IDLE and WEAPON.
	[Fact]
	public void ServerValuesUnderTheFirstNamesPassTheChecksWrittenWithTheSecondNames()
	{
		SignIn(7);
		AlertDialogModule.ClearAllData();
		Restart();
		ItemConfigManager.RefreshVersion(5);
		GetItemConfigResponseMessage catalogue = Catalogue(5, 0, "rusty-revolver", 21);
		// The weapon is typed with the server's name for a gun. The private IsWeaponItem must
		// still treat it as a weapon after the catalogue has crossed the wire.
		catalogue.Weapon_items[0].Base_info.Item_type = ITEM_TYPE.WEAPON_ITEM;
		ItemConfigManager.OnGetItemConfigResponseMessage(OverTheWire(catalogue));
		MethodInfo isWeapon = typeof(StorePopupController).GetMethod("IsWeaponItem", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.True((bool)isWeapon.Invoke(new GameObject("Popup").AddComponent<StorePopupController>(), new object[] { "rusty-revolver" }));

		// The state arrives as FREE through the wire. Challenging the player must send a challenge
		// message and raise no alert, which shows the screen accepted the player as idle.
		PlayerStateChangeMessage change = OverTheWire(new PlayerStateChangeMessage { Player_id = 9, State = PLAYER_STATE.FREE });
		_ = AppController.instance; // the app object brings the scene manager
		OpponentDetailScene scene = OpponentDetailScene.Open(new HNPlayer { Id = 9, Name = "Rosie", State = change.State });
		Assert.True(Engine.RunUntil(() => scene.Enable));
		Assert.Contains("Msg: ChallengeMessage", CaptureLog(() => scene.OnChallenge(null)));
		Assert.False(AlertDialogModule.CurrentAlerting);
	}
}
