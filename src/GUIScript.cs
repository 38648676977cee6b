/*
 * Awake finds the top, center and bottom anchors under the object's UIRoot panel, and Start opens
 * each HUD part and parents it under one of them. A part whose tutorial, level or scene condition
 * fails is never opened, so any part field can stay null, and later calls skip those parts. Begin,
 * Stop and End then reach each part that was created. The reload prompt methods disable the
 * practice settings while a prompt shows and enable them again afterwards. In non-release offline
 * builds, OnGUI draws debug buttons that restore HP and cycle through mock items to buy or use
 * them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Builds the duel HUD under the anchors and forwards Begin, Stop and End to every part that
/// exists.
/// </summary>
public class GUIScript : HNBaseBehaviour
{
	/// <summary>
	/// Both offsets are local positions under the top anchor, applied after the scale is reset to
	/// one.
	/// </summary>
	private static Vector3 RELATIVE_POS_RUN_BUTTON = new Vector3(-130f, -35f, 0f);

	private static Vector3 RELATIVE_POS_PLAYER_HPBAR = new Vector3(-100f, -20f, 0f);

	[HideInInspector]
	public Crosshair crosshair;

	[HideInInspector]
	public GameObject topAnchor;

	[HideInInspector]
	public GameObject centerAnchor;

	[HideInInspector]
	public GameObject bottomAnchor;

	[HideInInspector]
	public TutorialHead tutorialHead;

	[HideInInspector]
	public PracticeSettings practiceSettings;

	public AimingPrompt aimingPrompt;

	public ReloadPrompt reloadPrompt;

	public ITEM_EFFECT_TYPE luckHPItem;

	public ITEM_EFFECT_TYPE luckDamageItem;

	private RunButton runButton;

	private HpBar playerHpBar;

	private BloodSpatterManager bloodSpatterManager;

	private LuckyBreak luckyBreak;

	private int curItemIdx;

	private List<ItemDescription> mockItems = new List<ItemDescription>();

	/// <summary>
	/// currentHitPart is initialized from this list, so this field must stay declared above it.
	/// Static initializers run in textual order, and reading the list before it is built would
	/// throw.
	/// </summary>
	public static List<string> hitParts = new List<string>
	{
		"head",
		"body",
		"left arm",
		"right arm",
		"left foot",
		"right foot"
	};

	public static string currentHitPart = GUIScript.hitParts[0];

	/// <summary>
	/// Starts at 0 to match currentHitPart = hitParts[0]. Nothing in this class keeps the two in
	/// step.
	/// </summary>
	public static int hitPartIndex = 0;

	public void Awake()
	{
		// Called before objectRef is read on the next line.
		this.CacheReferences();
		Transform transform = this.objectRef.transform;
		// Awake runs before Start, so the anchors are already set when the Create methods parent
		// parts to them. Transform.Find returns null for a missing path, and .gameObject would
		// then throw.
		this.topAnchor = transform.Find("UIRoot/UIPanel/TopAnchor").gameObject;
		this.centerAnchor = transform.Find("UIRoot/UIPanel/CenterAnchor").gameObject;
		this.bottomAnchor = transform.Find("UIRoot/UIPanel/BottomAnchor").gameObject;
	}

	public void Start()
	{
		// Mock items exist only offline and feed the debug item buttons.
		if (!Settings.needConnectToServer)
		{
			this.mockItems = GameUtils.MockItems();
		}
		// GetComponent returns null when there is no Crosshair, and the null checks in Begin, Stop
		// and End allow for that.
		this.crosshair = this.objectRef.GetComponent<Crosshair>();
		this.CreateBloodSplatter();
		this.CreateReloadPrompt();
		this.CreateAimingPrompt();
		this.CreateTutorialHead();
		this.CreatePlayerHpBar();
		this.CreateRunButton();
		this.CreatePracticeSettings();
	}

	private void CreateRunButton()
	{
		// Before the fixed tutorial steps are finished, there is no run button and the practice
		// settings stay disabled.
		if (!TutorialUtils.FixedStepsFinished)
		{
			return;
		}
		this.runButton = RunButton.Open();
		// Setting transform.parent keeps the world transform. The local scale and position are
		// therefore set again afterwards so the part sits relative to the anchor.
		this.runButton.transform.parent = this.topAnchor.transform;
		this.runButton.transform.localScale = Vector3.one;
		this.runButton.transform.localPosition = GUIScript.RELATIVE_POS_RUN_BUTTON;
	}

	private void CreatePlayerHpBar()
	{
		// The tutorial head shows only on level 1, and the player HP bar on every other level.
		if (TutorialUtils.IsLevel1)
		{
			return;
		}
		this.playerHpBar = HpBar.Open(HpBarType.player);
		this.playerHpBar.transform.parent = this.topAnchor.transform;
		this.playerHpBar.transform.localScale = Vector3.one;
		this.playerHpBar.transform.localPosition = GUIScript.RELATIVE_POS_PLAYER_HPBAR;
	}

	private void CreateBloodSplatter()
	{
		this.bloodSpatterManager = BloodSpatterManager.Open();
		this.bloodSpatterManager.transform.parent = this.centerAnchor.transform;
		this.bloodSpatterManager.transform.localScale = Vector3.one;
		this.bloodSpatterManager.transform.localPosition = Vector3.zero;
	}

	private void CreatePracticeSettings()
	{
		// Outside a PracticeDuelScene, practiceSettings stays null, and each later use checks it
		// first.
		if (!(DuelManager.duelScene is PracticeDuelScene))
		{
			return;
		}
		this.practiceSettings = PracticeSettings.Open();
		this.practiceSettings.transform.parent = this.topAnchor.transform;
		this.practiceSettings.transform.localScale = Vector3.one * 0.4f;
		this.practiceSettings.transform.localPosition = new Vector3(0f, -120f, 0f);
		this.practiceSettings.EnableSettings();
		// After any change to the aim settings, the player reapplies its controls through
		// OnAimSettingsChanged.
		this.practiceSettings.OnAimSettingsChanged = new PracticeSettings.AimSettingsChanged(this.OnAimSettingsChanged);
	}

	private void CreateTutorialHead()
	{
		if (!TutorialUtils.IsLevel1)
		{
			return;
		}
		this.tutorialHead = TutorialHead.Open();
		this.tutorialHead.transform.parent = this.topAnchor.transform;
		this.tutorialHead.transform.localScale = Vector3.one;
		this.tutorialHead.transform.localPosition = Vector3.zero;
	}

	private void CreateReloadPrompt()
	{
		this.reloadPrompt = ReloadPrompt.Open();
		this.reloadPrompt.transform.parent = this.centerAnchor.transform;
		this.reloadPrompt.transform.localScale = Vector3.one * 0.8f;
		this.reloadPrompt.transform.localPosition = Vector3.zero;
	}

	private void CreateAimingPrompt()
	{
		// The aiming prompt shows only at fixed tutorial step 3.
		if (TutorialUtils.CurrentFixedStep != (int)TutorialUtils.TUTORIAL_FIXED_STEPS.AIM_1)
		{
			return;
		}
		this.aimingPrompt = AimingPrompt.Open();
		this.aimingPrompt.transform.parent = this.centerAnchor.transform;
		this.aimingPrompt.transform.localScale = Vector3.one * 0.8f;
		this.aimingPrompt.transform.localPosition = Vector3.zero;
	}

	private void CreateLuckyBreak(ITEM_EFFECT_TYPE type)
	{
		// Each call replaces luckyBreak. When both luck fields are set, the damage one is the
		// instance that later receives Begin, Stop and End.
		this.luckyBreak = LuckyBreak.Open(type, this.topAnchor.transform);
	}

	private void OnAimSettingsChanged()
	{
		// Guards against the callback firing when there is no duel scene or player.
		if (DuelManager.duelScene != null && DuelManager.duelScene.player != null)
		{
			DuelManager.duelScene.player.SetControls();
		}
	}

	public override void Begin()
	{
		// Lucky breaks are opened in Begin, not in Start, so luckHPItem and luckDamageItem must be
		// set before Begin runs.
		if (this.luckHPItem != ITEM_EFFECT_TYPE.NONE)
		{
			this.CreateLuckyBreak(this.luckHPItem);
		}
		if (this.luckDamageItem != ITEM_EFFECT_TYPE.NONE)
		{
			this.CreateLuckyBreak(this.luckDamageItem);
		}
		// A UnityEngine.Object tests as false when it is null or destroyed, so these checks skip
		// parts that were never opened or were already destroyed.
		if (this.playerHpBar)
		{
			this.playerHpBar.Begin();
		}
		if (this.bloodSpatterManager)
		{
			this.bloodSpatterManager.Begin();
		}
		if (this.runButton)
		{
			this.runButton.Begin();
		}
		if (this.tutorialHead)
		{
			this.tutorialHead.Begin();
		}
		if (this.reloadPrompt)
		{
			this.reloadPrompt.Begin();
		}
		if (this.aimingPrompt)
		{
			this.aimingPrompt.Begin();
		}
		if (this.crosshair)
		{
			this.crosshair.Begin();
		}
		if (this.luckyBreak)
		{
			this.luckyBreak.Begin();
		}
		// The base Begin runs only after every part has started.
		base.Begin();
	}

	public void EnableRunBtn()
	{
		if (this.runButton)
		{
			this.runButton.EnableBtn(true);
		}
	}

	public override void Stop()
	{
		if (this.playerHpBar)
		{
			this.playerHpBar.Stop();
		}
		if (this.bloodSpatterManager)
		{
			this.bloodSpatterManager.Stop();
		}
		if (this.runButton)
		{
			this.runButton.Stop();
		}
		if (this.tutorialHead)
		{
			this.tutorialHead.Stop();
		}
		if (this.reloadPrompt)
		{
			this.reloadPrompt.Stop();
		}
		if (this.aimingPrompt)
		{
			this.aimingPrompt.Stop();
		}
		if (this.crosshair)
		{
			this.crosshair.Stop();
		}
		if (this.luckyBreak)
		{
			this.luckyBreak.Stop();
		}
		base.Stop();
	}

	public override void End()
	{
		// The anchors are cleared before the parts are ended.
		this.topAnchor = null;
		this.centerAnchor = null;
		this.bottomAnchor = null;
		if (this.playerHpBar)
		{
			this.playerHpBar.End();
		}
		if (this.bloodSpatterManager)
		{
			this.bloodSpatterManager.End();
		}
		if (this.runButton)
		{
			this.runButton.End();
		}
		if (this.tutorialHead)
		{
			this.tutorialHead.End();
		}
		if (this.reloadPrompt)
		{
			this.reloadPrompt.End();
		}
		if (this.aimingPrompt)
		{
			this.aimingPrompt.End();
		}
		if (this.crosshair)
		{
			this.crosshair.End();
		}
		if (this.luckyBreak)
		{
			this.luckyBreak.End();
		}
		base.End();
	}

	public void ShowReloadPrompt()
	{
		if (!this.reloadPrompt)
		{
			return;
		}
		if (this.practiceSettings != null)
		{
			this.practiceSettings.Disable();
		}
		// While the prompt shows, the practice settings stay disabled. HideReloadPrompt enables
		// them again through EnableSettings.
		this.reloadPrompt.ShowPrompt();
	}

	public void HideReloadPrompt()
	{
		if (!this.reloadPrompt)
		{
			return;
		}
		this.reloadPrompt.HidePrompt();
		this.EnableSettings();
	}

	public void ShowReloadInstruction()
	{
		if (!this.reloadPrompt)
		{
			return;
		}
		if (this.practiceSettings != null)
		{
			this.practiceSettings.Disable();
		}
		this.reloadPrompt.ShowInstruction();
	}

	public void HideReloadInstruction()
	{
		if (!this.reloadPrompt)
		{
			return;
		}
		this.reloadPrompt.HideInstruction();
		// The settings stay disabled while the reload prompt is still showing.
		if (!this.reloadPrompt.isShowingPrompt)
		{
			this.EnableSettings();
		}
	}

	private void EnableSettings()
	{
		if (!this.practiceSettings)
		{
			return;
		}
		// Re-enabling depends on the tutorial state. The first EnableSettings call in
		// CreatePracticeSettings does not check it.
		if (!TutorialUtils.FixedStepsFinished)
		{
			return;
		}
		this.practiceSettings.EnableSettings();
	}

	public bool RunButtonIsAt(Vector2 position)
	{
		if (!this.runButton)
		{
			return false;
		}
		// Builds a ray from the HUD camera through the screen point, and the button does its own
		// hit test against it.
		Ray ray = this.cameraRef.ScreenPointToRay(new Vector3(position.x, position.y, 0f));
		return this.runButton.HitBtn(ray);
	}

	public bool SettingsButtonAt(Vector2 position)
	{
		if (!this.practiceSettings)
		{
			return false;
		}
		Ray ray = this.cameraRef.ScreenPointToRay(new Vector3(position.x, position.y, 0f));
		return this.practiceSettings.HitBtn(ray);
	}

	public void ShakeCrosshair(string weaponType, bool isAiming)
	{
		this.crosshair.Shake(weaponType, isAiming);
	}

	public void AddBloodSprite()
	{
		this.bloodSpatterManager.AddBloodSprite();
	}

	public void OnGUI()
	{
		if (Settings.Release)
		{
			return;
		}
		// With SCREEN_SCALE at (1, 1), the first row sits at y 60 and the second at y 100. The
		// columns sit at x 10, 115 and 220, and each button is 100 by 30.
		float left = 10f * GameUtils.SCREEN_SCALE.x;
		float firstRowTop = 60f * GameUtils.SCREEN_SCALE.y;
		float width = 100f * GameUtils.SCREEN_SCALE.x;
		float height = 30f * GameUtils.SCREEN_SCALE.y;
		float columnStep = 105f * GameUtils.SCREEN_SCALE.x;
		float rowStep = 40f * GameUtils.SCREEN_SCALE.y;
		// The debug buttons show only in non-release, offline builds while the HUD is running. All
		// sizes scale from a reference layout through SCREEN_SCALE.
		if (Settings.needConnectToServer || !base.Running)
		{
			return;
		}
		if (UnityEngine.GUI.Button(new Rect(left, firstRowTop, width, height), "Player.HP++"))
		{
			this.OnRecoverPlayerHp();
		}
		if (UnityEngine.GUI.Button(new Rect(left + columnStep, firstRowTop, width, height), "Opp.HP++"))
		{
			this.OnRecoverOppHp();
		}
		// With no mock items, only the HP buttons are drawn. Any index access below needs at least
		// one item.
		if (this.mockItems.Count == 0)
		{
			return;
		}
		// curItemIdx stays in range because OnSwitchItem wraps it, and mockItems is only assigned
		// in Start.
		ItemDescription itemDescription = this.mockItems[this.curItemIdx];
		float top = firstRowTop + rowStep;
		float buttonLeft = left;
		if (UnityEngine.GUI.Button(new Rect(buttonLeft, top, width, height), itemDescription.Name))
		{
			this.OnSwitchItem();
		}
		buttonLeft += columnStep;
		// The label and the action both depend on whether the player holds an item. The same
		// button buys one or uses it.
		if (UnityEngine.GUI.Button(new Rect(buttonLeft, top, width, height), (DuelManager.duelScene.player.item == null) ? "Buy Item" : "Use Item"))
		{
			this.OnBuyOrUsePlayerItem();
		}
		buttonLeft += columnStep;
		if (UnityEngine.GUI.Button(new Rect(buttonLeft, top, width, height), (DuelManager.duelScene.opponent.item == null) ? "Buy Opp's Item" : "Use Opp's Item"))
		{
			this.OnBuyOrUseOppItem();
		}
	}

	private void OnRecoverPlayerHp()
	{
		PlayerController player = DuelManager.duelScene.player;
		// Adds a flat 40 HP through ChangeHp, so any cap on HP is left to ChangeHp.
		player.ChangeHp(40f);
	}

	private void OnRecoverOppHp()
	{
		OpponentController opponent = DuelManager.duelScene.opponent;
		// The opponent is healed only while its status is Running. DynamiteItem uses the same
		// status check before it damages the opponent.
		if (opponent.status == CharacterBaseController.Status.Running)
		{
			opponent.ChangeHp(40f);
		}
	}

	private void OnSwitchItem()
	{
		// Cycles through the mock items: with 3 items the index goes 0, 1, 2, then back to 0.
		this.curItemIdx++;
		if (this.curItemIdx >= this.mockItems.Count)
		{
			this.curItemIdx = 0;
		}
	}

	private void OnBuyOrUsePlayerItem()
	{
		// When an item is held but CanApply is false, control falls through to the buy branch,
		// which replaces the item.
		if (DuelManager.duelScene.player.item != null && DuelManager.duelScene.player.item.CanApply())
		{
			DuelManager.duelScene.player.item.ApplyToOpponent();
		}
		else
		{
			DuelManager.duelScene.player.item = this.BuyItem(this.mockItems[this.curItemIdx], true);
		}
	}

	private void OnBuyOrUseOppItem()
	{
		BaseDuelItem item = DuelManager.duelScene.opponent.item;
		if (item != null && item.CanApply())
		{
			// The opponent's item targets the player, so its player-side effect is triggered here.
			item.ApplyToPlayer();
			// FalseTeeth also plays on the opponent side, which makes its flash visible.
			if (item is FalseTeethItem)
			{
				item.ApplyToOpponent();
			}
		}
		else
		{
			DuelManager.duelScene.opponent.item = this.BuyItem(this.mockItems[this.curItemIdx], item is FalseTeethItem);
		}
	}

	private BaseDuelItem BuyItem(ItemDescription itemDesc, bool toOpp)
	{
		Debug.LogError("Buy");
		return null;
	}
}
