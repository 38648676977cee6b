/*
 * Plays the store and nearby screens through clicks, then checks both the client's screen and
 * state and the server's record of the player. Most tests start from PlayerStart.Server and a new
 * player in the saloon. They move between screens only with Click, which waits until the named
 * object is offered and no alert, disabled scene or store loading is in the way. Me reads the
 * player's live server record through the session id saved in the prefs. Tests for a returning
 * player disconnect, reset the engine and start again with the same prefs folder.
 */
using System.IO;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class StoreTests
{
	static bool Shows(string line) { return TypedInput.Show().Contains(line); }

	// Show names a touchable object by the shortest end of its path that tells it apart.
	static bool Offers(string name)
	{
		// Substring(8) drops the eight-character "[click] " prefix. Putting a slash before both
		// sides makes the match fall on whole path segments: "Index_gun-shop/Lock" is offered by a
		// listed "[click] Lock", but "Back" is not matched by "[click] BackBtn".
		return TypedInput.Show().Exists(line => line.StartsWith("[click] ") && ("/" + name).EndsWith("/" + line.Substring(8)));
	}

	/// <summary>Clicks what the screen offers under that name, once it offers it and the store has loaded what it shows.</summary>
	static void Click(string name)
	{
		// Names starting with Button_, which the tests use for dialog buttons, skip the alert and
		// enabled-scene checks. Anything else waits until no alert is up and the scene is enabled.
		// In the store, it also waits until the items, categories and popup controllers have all
		// finished loading. If the wait fails, the assertion message lists the whole screen.
		Assert.True(Engine.RunUntil(() => Offers(name) && (name.StartsWith("Button_") || !AlertDialogModule.CurrentAlerting && HNSceneManager.instance.currentScene.Enable)
			&& !(HNSceneManager.instance.currentScene is StoreScene store
			&& (store.outerViewController.itemsController.IsLoadingData || store.outerViewController.categoriesController.IsLoadingData || store.popupController.IsLoadingData))),
			"nothing to click named " + name + ": " + string.Join(" | ", TypedInput.Show()));
		Program.Run("click " + name);
	}

	/// <summary>
	/// The prefs hold the session id of whoever started last. Each call reads the live record, so
	/// tests poll it inside RunUntil while waiting for the server to catch up.
	/// </summary>
	static PlayerState Me(GameServerHost server) { return server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID")); }

	static void OpenGeneralStoreItem(string category, string item)
	{
		Click("Store");
		// Click's own checks don't cover whether index buttons are ready, so this waits for
		// couldClickIndexButton.
		Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is StoreScene store && store.Enable && store.outerViewController.couldClickIndexButton));
		Click("Index_general-store");
		// A null category picks the item straight from the general store's first page.
		if (category != null) Click(category);
		Click(item);
	}

	[Fact]
	public void TheStoreShowsTheCatalogsPagesCategoriesAndAnItemsTitlePriceAndLevel()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			OpenGeneralStoreItem(null, "001-Item-energy_refill/Button");
			// The detail shows the title, the price 5, the unlock level and the buy button.
			Assert.True(Engine.RunUntil(() => Shows("Energy refill") && Shows("5") && Shows("Unlocks at level 1") && Shows("[click] 015-BuyBtn")));
			Assert.Contains("[click] 001-CategoryDuel", TypedInput.Show());
			Click("CloseDetailBtn");
			// The closed popup shows nothing and takes no touch.
			Assert.True(Engine.RunUntil(() => !((StoreScene)HNSceneManager.instance.currentScene).popupController.IsShowing && !Shows("Energy refill") && Offers("BackBtn")));
			Click("001-CategoryDuel");
			// Choosing the duel category lists its items, the dynamite among them.
			Assert.True(Engine.RunUntil(() => Offers("000-Item-dynamite_1/Button")));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void ALevelOnePlayersGunShopLockSaysWhenItOpens()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			Click("Store");
			// A level one player finds a lock over the gun shop; clicking it explains the level
			// needed instead of opening the shop.
			Click("Index_gun-shop/Lock");
			Assert.True(Engine.RunUntil(() => Shows("Reach level 2 to unlock the gun shop.")));
			Click("Button_OK");
			// Dismissing the message leaves the store on its index page.
			Assert.True(((StoreScene)HNSceneManager.instance.currentScene).outerViewController.IsInIndexPage);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void ABoughtItemIsOwnedAndItsPriceTakenTwiceForTwo()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			OpenGeneralStoreItem("001-CategoryDuel", "000-Item-dynamite_1/Button");
			Click("015-BuyBtn");
			// Money 500 less one dynamite is 460, so each costs 40. The second buy brings money to
			// 420 and the owned quantity to 2.
			Assert.True(Engine.RunUntil(() => UserContext.instance.GetPlayerItem("dynamite_1") != null && Shows("460")));
			Click("015-BuyBtn");
			Assert.True(Engine.RunUntil(() => UserContext.instance.GetPlayerItem("dynamite_1").Owned_qty == 2 && Shows("420")));
			// The server's record must agree with the client on both money and quantity.
			Assert.True(Engine.RunUntil(() => Me(server).Player.Money == 420 && Me(server).Items["dynamite_1"].Owned_qty == 2));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AReturningPlayerGetsCatalogAndItemsAndABuyTheyCannotAffordTakesNothing()
	{
		GameServerHost server = PlayerStart.Server();
		// Both starts share this folder, so the second signs in with the saved session.
		string prefs = Directory.CreateTempSubdirectory("prefs-").FullName;
		try
		{
			PlayerStart.Start(server, prefs);
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance != null && HNSceneManager.instance.currentScene is SSOLoginSelectScene && HNSceneManager.instance.currentScene.Enable));
			Program.Run("click LoginLater");
			// Waiting for the rusty revolver item means the player's items have loaded, not just
			// the saloon.
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable && UserContext.instance.GetPlayerItem("rusty-revolver") != null));
			// Thirty is below the dynamite's 40 and is set only on the server; the restart brings
			// it to the client.
			Me(server).Player.Money = 30;

			// The Player quits and starts again.
			SocketsManager.instance.DisconnectFromServer();
			// The reset clears the running game, so the next start is a relaunch that has only the
			// prefs folder.
			Engine.Reset();
			PlayerStart.Start(server, prefs);
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable && UserContext.instance.GetPlayerItem("rusty-revolver") != null));
			// The held weapon comes back from the server along with the items.
			Assert.Equal("rusty-revolver", UserContext.instance.me.HoldingWeaponSlug);
			OpenGeneralStoreItem("001-CategoryDuel", "000-Item-dynamite_1/Button");
			Click("015-BuyBtn");
			Assert.True(Engine.RunUntil(() => Shows("You don't have enough silver.") && Shows("[click] Button_OK")));
			Click("Button_OK");
			// After the refusal, money stays 30 on both sides and no dynamite is owned.
			Assert.Equal(30, UserContext.instance.me.Money);
			Assert.Equal(30, Me(server).Player.Money);
			Assert.Null(UserContext.instance.GetPlayerItem("dynamite_1"));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void TheHeldWeaponIsMasteredThenLevelledUp()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			Click("WeaponInfo");
			Click("015-MasterBtn");
			// Mastering asks to confirm its price in wampum. The player's 10 wampum fall to 6, and
			// mastery points rise by the same 4.
			Assert.True(Engine.RunUntil(() => Shows("Spend 4 wampum?")));
			Click("Button_OK");
			Assert.True(Engine.RunUntil(() => UserContext.instance.GetPlayerItem("rusty-revolver").Mastery_point == 4 && UserContext.instance.me.Wampum == 6));
			Click("015-UpgradeBtn");
			// Upgrading costs money: 500 becomes 450 as the weapon reaches level 2.
			Assert.True(Engine.RunUntil(() => UserContext.instance.GetPlayerItem("rusty-revolver").Level == 2 && Shows("450")));
			Assert.Equal(2, Me(server).Items["rusty-revolver"].Level);
			Assert.Equal(450, Me(server).Player.Money);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	/// <summary>
	/// Stops right after Confirm is clicked, so each caller checks its own outcome.
	/// </summary>
	static void ChangeName(GameServerHost server, string name)
	{
		PlayerStart.NewPlayerInSaloon(server);
		// A second account named Billy exists so that a taken name can be tried.
		server.World.CreatePlayer("another-session", "Billy");
		OpenGeneralStoreItem(null, "002-Item-change_username/Button");
		Click("015-BuyBtn");
		Assert.True(Engine.RunUntil(() => Offers("Button_Confirm")));
		// The name, spaces included, is typed into the object named Input.
		Program.Run("type Input " + name);
		Click("Button_Confirm");
	}

	[Fact]
	public void ANewNameIsChargedAndShows()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			ChangeName(server, "Calamity Jane");
			// Renaming costs 3 wampum, leaving 7 of the new player's 10.
			Assert.True(Engine.RunUntil(() => UserContext.instance.me.Name == "Calamity Jane" && Shows("Calamity Jane") && Shows("7")));
			Assert.Equal("Calamity Jane", Me(server).Player.Name);
			Assert.Equal(7, Me(server).Player.Wampum);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void ATakenNameIsRefusedWithAMessageAndNothingCharged()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			// Lower-case billy is refused against the Billy created earlier, so names clash
			// regardless of case.
			ChangeName(server, "billy");
			Assert.True(Engine.RunUntil(() => Shows("The name \"billy\" is taken.")));
			Click("Button_OK");
			// The name keeps its Stranger default, and all 10 wampum are untouched.
			Assert.StartsWith("Stranger", UserContext.instance.me.Name);
			Assert.Equal(10, Me(server).Player.Wampum);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	/// <summary>A new player buys the peacemaker in the gun shop (reached through the held weapon's info), takes it in hand
	/// and leaves the store.</summary>
	static void HolsterPeacemaker(GameServerHost server)
	{
		PlayerStart.NewPlayerInSaloon(server);
		// The weapon info opens the store on the held weapon's detail. Closing it uncovers the
		// shop's list.
		Click("WeaponInfo");
		Click("CloseDetailBtn");
		Assert.True(Engine.RunUntil(() => !((StoreScene)HNSceneManager.instance.currentScene).popupController.IsShowing));
		Click("001-Item-peacemaker-revolver/Button");
		Click("015-BuyBtn");
		// The slug appearing in myWeapons shows the purchase reached the client.
		Assert.True(Engine.RunUntil(() => UserContext.myWeapons.ContainsKey("peacemaker-revolver")));
		// UseBtn takes the bought weapon in hand, and the popup then closes.
		Click("UseBtn");
		Assert.True(Engine.RunUntil(() => !((StoreScene)HNSceneManager.instance.currentScene).popupController.IsShowing));
		// The first Back returns to the index page; the second leaves the store.
		Click("BackBtn");
		Assert.True(Engine.RunUntil(() => ((StoreScene)HNSceneManager.instance.currentScene).outerViewController.IsInIndexPage));
		Click("BackBtn");
		Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable));
	}

	[Fact]
	public void TheDressingLeftInTheStoreComesBackAtTheNextSignIn()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			HolsterPeacemaker(server);
			// The server must have recorded the new weapon before the restart, since the relaunch
			// loads it from there.
			Assert.True(Engine.RunUntil(() => Me(server).Player.Current_weapon?.Slug == "peacemaker-revolver"));
			string prefs = PlayerPrefs.Folder;
			SocketsManager.instance.DisconnectFromServer();
			Engine.Reset();
			// Same prefs folder, so the relaunch signs in as this player.
			PlayerStart.Start(server, prefs);
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable));
			Assert.Equal("peacemaker-revolver", UserContext.instance.me.HoldingWeaponSlug);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void TheHolsteredWeaponIsTheOneTheChallengeGoesToTheDuelWith()
	{
		GameServerHost server = PlayerStart.Server();
		SecondPlayer other = null;
		try
		{
			HolsterPeacemaker(server);
			// A second client, Bob, is the one who sends the challenge.
			other = new SecondPlayer(server, "Bob");
			// The challenge is sent only once the server sees the player as free.
			Assert.True(Engine.RunUntil(() => Me(server).State == PLAYER_STATE.FREE));
			other.Send(new ChallengeMessage { Opponent_id = Me(server).Player.Id });
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "ChallengeScene" && Shows("Peacemaker revolver") && Offers("Button - Fight")));
			Program.Run("click Button - Fight");
			// Bob readies with his own weapon. The duel start he receives must name the peacemaker
			// as his opponent's weapon.
			other.Send(new DuelReadyMessage { Weapon_slug = "rusty-revolver" });
			Assert.Equal("peacemaker-revolver", other.Wait<DuelStartMessage>().Opponent_data.Duel_weapon_item.Slug);
		}
		finally
		{
			other?.Close();
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void WampumProductsAreListedAPurchaseStartsButIsNeverPaidAndWaitLeavesTheScreen()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			Click("GetMoreWampum");
			// Products are numbered from 0; the first and third are awaited, and the middle one is
			// bought.
			Assert.True(Engine.RunUntil(() => Offers("Product-0") && Offers("Product-2")));
			Click("Product-1");
			Assert.True(Engine.RunUntil(() => Shows("Payment for wampum_100 was not completed")));
			Click("Button_Close");
			// The server keeps one transaction id, "1", yet neither side's wampum changes because
			// the payment never completes.
			Assert.Equal(new[] { "1" }, Me(server).Transactions);
			Assert.Equal(10, Me(server).Player.Wampum);
			Assert.Equal(10, UserContext.instance.me.Wampum);
			Click("Wait");
			// Wait leaves no PurchaseScene object behind, and the saloon offers the store again.
			Assert.True(Engine.RunUntil(() => SaloonScene.instance.Enable && Object.FindObjectOfType<PurchaseScene>() == null && Offers("Store")));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AnExhaustedPlayersEnergyRefillFillsTheEnergyUp()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			// The drained energy reaches the client only through the restart that follows.
			Me(server).Player.Energy = 0;
			string prefs = PlayerPrefs.Folder;
			SocketsManager.instance.DisconnectFromServer();
			Engine.Reset();
			PlayerStart.Start(server, prefs);
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable && UserContext.instance.me.Energy == 0));
			// With no energy the wildcat shows the exhausted screen, whose Get Juiced opens the refill.
			Program.Run("click WildcatCharacter/male");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is ExhaustedScene && HNSceneManager.instance.currentScene.Enable));
			Program.Run("click GetJuiced");
			Click("015-BuyBtn");
			// The refill raises energy from 0 to 5 and costs 5 of the 10 wampum.
			Assert.True(Engine.RunUntil(() => UserContext.instance.me.Energy == 5 && Shows("5")));
			Assert.Equal(5, Me(server).Player.Energy);
			Assert.Equal(5, Me(server).Player.Wampum);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
}
