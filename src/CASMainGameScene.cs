/// <summary>
/// The scene of the casino table (level "CASMainGame"). The lobby leaves here the match it found;
/// the scene runs the table through the tutorial's view controller while the tutorial is still
/// due, otherwise through the game's.
/// </summary>
public class CASMainGameScene : HN3DScene
{
	public static BJGameType gameType;
	public static long roomId;
	public static BJTableInfo tableInfo;
	public static BJPlayerInfo opponent;
	/// <summary>
	/// The opponent's avatar, made in the lobby; the table takes it over when it is set up.
	/// </summary>
	public static CASPlayer opponentObj;

	public CASBJPokerViewController gameViewController;
	public CASBJPokerTutorialViewController tutorialViewController;

	private CASViewController tableViewController;

	/// <summary>
	/// The view controllers make their table pieces in their own Awake, so the scene goes on the
	/// stack, which starts the match, only in Start.
	/// </summary>
	public override void Awake()
	{
	}

	public override void Start()
	{
		base.Awake();
	}

	/// <summary>
	/// Each appearance starts a match: the first one, and the one after a rematch, when the result
	/// scene is popped.
	/// </summary>
	public override void SceneWillAppear()
	{
		base.SceneWillAppear();
		tableViewController = CASBJPokerTutorialLevel.NeedShowTutorial() ? tutorialViewController : gameViewController;
		// The table not played stays out of sight.
		(tableViewController == gameViewController ? (CASViewController)tutorialViewController : gameViewController).gameObject.SetActive(false);
		CASGameContext.Reset(CASUserContext.id, opponent != null ? opponent.Id : 0);
		CASGameContext.tableInfo = tableInfo;
		tableViewController.SceneWillAppear();
	}

	public override void SceneDidAppear()
	{
		base.SceneDidAppear();
		tableViewController.SceneDidAppear();
	}

	public override void SceneWillDisappear()
	{
		base.SceneWillDisappear();
		tableViewController.SceneWillDisappear();
	}

	public override void SceneDidDisappear()
	{
		base.SceneDidDisappear();
		tableViewController.SceneDidDisappear();
	}

	public override void OnLevelWillUnload()
	{
		base.OnLevelWillUnload();
		if (tableViewController != null)
		{
			tableViewController.UnloadLevel();
		}
	}
}
