/*
 * Runs one duel. Start waits for the duel GUI bundle flag, then spawns the player, the opponent
 * avatar and the GUI camera. Begin wires socket and finger-gesture handlers and routes server
 * messages (shots, HP updates, item use, holster faults, finish and result) to the player,
 * opponent and GUI controllers. Offline, the nested Robot fakes the opponent by calling the same
 * handlers the socket would. Messenger dynamite events set flags that keep a bomb's remaining
 * damage out of HP deltas and hold back the finish animation until the bomb is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Thrift.Protocol;

/// <summary>
/// A scene for a duel game.
/// </summary>
public class DuelScene : HN3DScene {
	/// <summary>
	/// The dust effect prefab.
	/// </summary>
	public GameObject dustEffectPrefab;

	public Vector3 crosshairCenterPos;

	[HideInInspector]
	public Camera guiCamera;
	[HideInInspector]
	public GUIScript gui;
	[HideInInspector]
	public PlayerController player;
	[HideInInspector]
	public OpponentController opponent;
	[HideInInspector]
	public CoffinScript coffin;

	/// <summary>
	/// Set when a touch starts on the run button, so the matching finger-up and any drags are
	/// swallowed instead of reaching the player; OnFingerUp clears it.
	/// </summary>
	[HideInInspector]
	public bool hitRunButton = false;

	/// <summary>
	/// Non-null only offline or in the Wildcat tutorial; Update ticks it only while Running.
	/// </summary>
	protected Robot robot = null;
	protected float cachedTimeScale;

	/// <summary>
	/// BeginCo applies this to Application.targetFrameRate; -1 leaves the platform default rate.
	/// </summary>
	private static int TargetFps = -1;

	public AudioClip bellSound;
	/// <summary>
	/// Set true only by CreateOpponent for the Wildcat tutorial.
	/// </summary>
	public bool moveWhenPaused;
	
	//this flag get set to true when gui get loaded and instantiated so DuelScene knows it could continue.
	protected static bool isDuelGuiLoaded = false;

	/// <summary>
	/// Flag that indicates whether the scene is playing
	/// duel finish animation or not.
	/// </summary>
	public bool playingDuelFinishAnima = false;

	/// <summary>
	/// Toggled only by the Messenger listeners below; while either flag is true,
	/// OnUpdateTPlayerHpMessage adds the bomb's remaining damage back, and OnDuelFinishMessageCo
	/// waits.
	/// </summary>
	public bool dynamiteWorkingOnPlayer { get; private set; }
	public bool dynamiteWorkingOnOpponent { get; private set; }
	private bool dynamiteWorkingOnPlayerOrOpponent {
		get {
			return dynamiteWorkingOnPlayer || dynamiteWorkingOnOpponent;
		}
	}

	/// <summary>
	/// Guards the listener set so it is added once and removed once, whatever the number of
	/// Begin/End calls.
	/// </summary>
	protected bool moniteringDynamite = false;

	
	void OnDynamiteBeginOnPlayer() {
		dynamiteWorkingOnPlayer = true;
	}

	void OnDynamiteEndOnPlayer() {
		dynamiteWorkingOnPlayer = false;
	}

	void OnDynamiteBeginOnOpponent() {
		dynamiteWorkingOnOpponent = true;
	}
	
	void OnDynamiteEndOnOpponent() {
		dynamiteWorkingOnOpponent = false;
	}
	
	public override void SetFingerGestures() 
	{
		if(isEnabled)
		{
			EnableFingerGestures();
		}else {
			DisableFingerGestures();
		}
	}

	/// <summary>
	/// The bundle argument is ignored; only the static flag that Start polls is set, and it stays
	/// set across scene instances until UnLoadDuelGui.
	/// </summary>
	public static void OnGUILoaded( AssetBundle ab )
	{
		isDuelGuiLoaded = true;
	}

	public static bool IsDuelGuiLoaded()
	{
		return isDuelGuiLoaded;
	}

	/// <summary>
	/// The flag is reset before unloading, so the next DuelScene's Start waits for a fresh load.
	/// </summary>
	public static void UnLoadDuelGui()
	{
		isDuelGuiLoaded = false;
		WWWResourceManager.Instance().UnloadUI("DuelGui");
	}
	
	public override void Awake()
	{
		/*
		 * This veriable was used to keep duel scene run in background.
		 */
		this.isBaseScene = true;

		// This is a fix to avoid slow motion effect.
		Time.fixedDeltaTime = 0.02f;

		// Listening starts in Awake, before Start, so dynamite events from the first frames are
		// not missed; OnDestroy removes the listeners.
		BeginMoniteringDynamite();

		base.Awake();
	}
	
	/// <summary>
	/// Polls once per frame until the GUI is loaded. Offline it mocks the environment and creates a
	/// default robot, which CreateOpponent replaces with the tutorial robot in the Wildcat
	/// tutorial.
	/// </summary>
	public virtual IEnumerator Start() {
		while (!isDuelGuiLoaded)
			yield return 0;

		if (!Settings.needConnectToServer)
		{
			GameUtils.MockEnvironment();
			robot = new Robot();
		}

		this.CacheReferences();

		CreatePlayer();
		CreateOpponent();

		CreateGUI();

		yield return 0;	// Make sure all gameobjects are instantiated in Start().

		yield return 0;	//Because in ngui it may use coroutine to excute event.So it will missing event if tutorial started immediately.

		// Only the skip-holster path starts the duel here; otherwise Start leaves the scene Idle.
		if (DuelContext.instance != null 
			&& DuelContext.instance.skipHolster 
			&& phase == BehaviourPhase.Idle
			)	// Condition which satisfied only when duel skip holster.
		{
			HNDebug.Log("[DuelScene Start] invoke Begin()");
			PlayDuelStartSound();
			Begin();
		}
	}

	protected void CreatePlayer()
	{
		GameObject playerObj = Instantiate(Resources.Load("Duel/Player", typeof(GameObject))) as GameObject;
		player = playerObj.GetComponent<PlayerController>();
	}
	
	protected virtual void CreateOpponent()
	{
		GameObject oppObj = Instantiate(Resources.Load("Duel/Opponent", typeof(GameObject))) as GameObject;
		opponent = oppObj.GetComponent<OpponentController>();

		// Offline the avatar is created with id 0.
		long opponentId = Settings.needConnectToServer? DuelContext.instance.opponent.Id: 0;
		string gender = null;
		string weaponSlug = null;
		Hashtable dressing = null;

		// When avatar info can't be read from the opponent's dressing, a gendered default dressing
		// with the rusty-revolver weapon is used.
		if (DuelContext.instance == null && !Settings.needConnectToServer
		    || !GameUtils.RetrieveAvatarInfo(DuelContext.instance.opponent.Dressing, out gender, out weaponSlug, out dressing))
		{
			HNDebug.Log("DuelScene.Start >> RetrieveAvatarInfo failed. Use default avatar info and random dressing instead. But pls check.");
			gender = DuelContext.instance.opponent.Is_female ? "female" : "male";
			weaponSlug = "rusty-revolver";
			dressing = GameUtils.GetDefaultDressing(gender == "female");
		}
		AvatarComponents oppAvatar = AvatarAssetManager.Instance.CreateAvatar(opponentId, gender, weaponSlug, dressing, Vector3.down, Color.gray, new string[] {"Duel"});
		oppAvatar.misc.EnableBodyPartColliders();
		opponent.Init(opponentId, oppAvatar);

		// The tutorial robot's settings replace the offline robot, and the lasso and dynamite are
		// removed from the opponent's body.
		if (TutorialUtils.IsWildcat)
		{
			robot = new Robot(TutorialUtils.GetTutRobotInfo());
			oppAvatar.misc.DestroyItemOnBody(new string[] {"Lasso", "Dynamite"});

			moveWhenPaused = true;
		}
	}

	/// <summary>
	/// Instantiates the opponent explosion particle under a holder object, stripped down to its
	/// meshes, keeps it for one frame, then deactivates the holder; OnDestroy finds the holder by
	/// name and destroys it.
	/// </summary>
	private IEnumerator PreloadOpponentItem() {
		GameObject Preload_dynamic = new GameObject("Preload_dynamic");
		

		//Preload Opponent Dynamite
		UnityEngine.Object dynamiteParticlePrefab = Resources.Load("DuelItem/OppDynamiteExplosionParticle");
		PreloadProcess(dynamiteParticlePrefab, Preload_dynamic.transform);


		yield return null;

		Preload_dynamic.SetActive(false);
	}

	/// <summary>
	/// A null prefab does nothing. Every component except MeshFilter, MeshRenderer and Transform is
	/// destroyed, so the copy keeps its meshes but none of its behaviour.
	/// </summary>
	private void PreloadProcess(UnityEngine.Object prefab, Transform parent){
		if (prefab != null) {
			GameObject obj = Instantiate(prefab) as GameObject;
			obj.transform.position = Vector3.zero;
			obj.transform.parent = parent;
			
			Component[] components = obj.GetComponents<Component>();
			foreach (Component comp in components) {
				if( (comp is MeshFilter) || (comp is MeshRenderer) || (comp is Transform))
				{
					continue;
				}
				Destroy(comp);
			}
		}
	}
	
	/// <summary>
	/// The GUI camera stays disabled until BeginCo enables it, and DealDuelResultMessage disables
	/// it again.
	/// </summary>
	protected void CreateGUI()
	{
		GameObject guiObj = Instantiate(Resources.Load("NGUI/DuelScene/GUICamera")) as GameObject;
		guiCamera = guiObj.camera;
		guiCamera.enabled = false;

		gui = guiObj.GetComponent<GUIScript>();
	}

	virtual public void OnEnable()
	{
		HNDeviceMessage.Instance().AddObserver(gameObject);
		if (Settings.enableTestingTools)
			gameObject.AddComponent<DuelTool>();
	}

	virtual public void OnDisable()
	{
		HNDeviceMessage.Instance().DelObserver(gameObject);
	}

	virtual public void OnDestroy()
	{
		Input.multiTouchEnabled = false;
		// The gestures the duel turned off with its Enable go back to the scenes that follow.
		EnableFingerGestures();

		// ensure setting this flag to false.
		if (AlertDialogModule.Alerting)
		{
			HNPlayerStateManager.UnmarkBusy();
		}

		dustEffectPrefab = null;
		EndMoniteringDynamite();

		// The holder is found by name because PreloadOpponentItem keeps no reference to it.
		GameObject preLoadDynamic = GameObject.Find("Preload_dynamic");
		if (preLoadDynamic != null) {
			Destroy(preLoadDynamic);
		}

		SceneClosed();
	}

	/// <summary>
	/// Only the robot is ticked here; it fires only while Running and while both sides are alive.
	/// </summary>
	public override void Update()
	{
		if (Running && robot != null)
		{
			robot.Update();
		}
	}

	public void PlayDuelStartSound()
	{
		ChallengeAudioController.instance.Stop();
		AudioController.PlaySoundClip(bellSound, gameObject, true);
	}
	
	/// <summary>
	/// BeginCo passes false two seconds after the duel starts, pausing the avatar asset and
	/// location managers; Stop and End pass true to resume them.
	/// </summary>
	public void ActiveUnuseObjects(bool active)
	{
		if (active)
		{
			AvatarAssetManager.Resume();
			HNLocationManagerGeneric.Resume();
		} else
		{
			AvatarAssetManager.Pause();
			HNLocationManagerGeneric.Pause();
		}
	}
	
	public void ActiveNGUISceneCamera(bool active)
	{
		HNSceneManager.instance.SetNGUISceneCameraActive(active);
	}

	// for low end device
	public void LowEndDeviceOptimize()
	{
		// Undo always sets TwoBones, not the value that was there before, and both do nothing on
		// other devices.
		if (AppController.is_low_end_Device)
		{
			QualitySettings.blendWeights = BlendWeights.OneBone;
		}
	}
	
	public void UndoLowEndDeviceOptimize()
	{
		if (AppController.is_low_end_Device)
		{
			QualitySettings.blendWeights = BlendWeights.TwoBones;
		}
	}

	/// <summary>
	/// Only an Idle scene can begin, so repeated calls are ignored; the work runs in BeginCo over
	/// several frames.
	/// </summary>
	public override void Begin()
	{
		if (phase != BehaviourPhase.Idle)
		{
			return;
		}
		
		StartCoroutine(BeginCo());
	}
	
	/// <summary>
	/// Luck items are copied to the GUI before gui.Begin reads them. After one frame, if still
	/// Running, queued holster faults and duel messages are replayed before the live handlers are
	/// registered, so live messages arrive after the queued ones. Two seconds later the scene
	/// cameras, managers and skinning are trimmed and the run button is enabled.
	/// </summary>
	private IEnumerator BeginCo()
	{
		if (DuelContext.instance.myHPLuckItem != ITEM_EFFECT_TYPE.INVALID) {
			gui.luckHPItem = DuelContext.instance.myHPLuckItem;
		}
		if (DuelContext.instance.myDamageLuckItem != ITEM_EFFECT_TYPE.INVALID) {
			gui.luckDamageItem = DuelContext.instance.myDamageLuckItem;
		}

		Input.multiTouchEnabled = true;
		guiCamera.enabled = true;

		GamePlayState.EnterScene(this);

		player.Begin();
		opponent.Begin();

		if (opponent.item != null && ( opponent.item is DynamiteItem) ) {
			StartCoroutine(PreloadOpponentItem());
		}

		// Revolver duels turn multi-touch back off after it was enabled above.
		if (player.weapon is WeaponRevolver) {
			Input.multiTouchEnabled = false;
		}

		gui.Begin();
		
		base.Begin();

		Application.targetFrameRate = TargetFps;
		
		yield return null;		
		if (Running) {

			// OnHolsterFaultResponseMessage ignores messages unless phase is Begin, so faults are
			// replayed here, after base.Begin.
			HandleHolsterFaultMessages();
			
			HandlePendingDuelMsgs();
			RegisterHandlers();

			if (HolsterScene.instance != null) {
				HolsterScene.instance.End();
			}

			yield return new WaitForSeconds(2.0f);

			if (Running) {
				ActiveNGUISceneCamera(false);
				LowEndDeviceOptimize();
				ActiveUnuseObjects(false);
				gui.EnableRunBtn();
				
			}
		}
	}
	
	/// <summary>
	/// Dispatches queued messages by runtime type until the queue is empty; any other message type
	/// is dequeued and dropped.
	/// </summary>
	private void HandlePendingDuelMsgs()
	{
		HNDebug.Log("[DuelScene HandlePendingDuelMsgs]");
		while (DuelContext.instance.HasPendingDuelMsgs)
		{
			TBase msg = DuelContext.instance.DequeuePendingDuelMsg();
			if (msg is ApplyItemMessage)
			{
				OnApplyItemMessage(msg as ApplyItemMessage);
			}
			else if (msg is ItemBeAppliedMessage)
			{
				OnItemBeAppliedMessage(msg as ItemBeAppliedMessage);
			}
			else if (msg is ShootMessage)
			{
				OnShootMessage(msg as ShootMessage);
			}
			else if (msg is UpdateTPlayerHpMessage)
			{
				OnUpdateTPlayerHpMessage(msg as UpdateTPlayerHpMessage);
			}
		}
	}

	public override void Stop()
	{
		// Runs at most once per duel: phase is set to Stop before the children stop. Unity's
		// implicit bool check skips controllers that were never created or are already destroyed.
		if (phase == BehaviourPhase.Stop)
		{
			return;
		}
		ActiveUnuseObjects(true);
		UndoLowEndDeviceOptimize();
		phase = BehaviourPhase.Stop;

		if (opponent)
			opponent.Stop();
		if (gui)
			gui.Stop();
		if (player)
			player.Stop();
		
		TutorialMask.Instance.Hide();

		base.Stop();
	}
	
	/// <summary>
	/// Has no phase guard, so it can run again, for example from OnLevelWillUnload. The coffin
	/// exists only after a lost duel. The global holster-fault queue is cleared last so faults
	/// don't carry over into the next duel.
	/// </summary>
	public override void End()
	{
		ActiveUnuseObjects(true);
		UndoLowEndDeviceOptimize();
		UnregisterHandlers();

		if (coffin)
			coffin.End();
		if (opponent)
			opponent.End();
		if (gui)
			gui.End();
		if (player)
			player.End();

		base.End();

		HNMessageHandler.instance.holsterfaultMsgs.Clear ();
	}
	
	public override void OnLevelWillUnload()
	{
		End();
		base.OnLevelWillUnload();
	}
	
	/// <summary>
	/// With a single opponent, the hit is ignored and that opponent is always returned.
	/// </summary>
	public virtual OpponentController GetOpponentForHit(RaycastHit hit)
	{
		return opponent;
	}

	/// <summary>
	/// A positive Hp is the damage dealt to the player: the opponent plays a hit shot, blood is
	/// added and the player takes the damage. Zero or less plays a miss.
	/// </summary>
	public bool OnShootMessage(ShootMessage message)
	{
		float damage = (float) message.Hp;
		if (damage > 0)
		{
			opponent.Shoot(true);
			gui.AddBloodSprite();
			player.OnShot(damage, message.Hit_part_color);
		}
		else
		{
			opponent.Shoot(false);
		}
		return true;
	}

	/// <summary>
	/// realHp keeps the raw server value. While a bomb works on a side, its remaining damage is
	/// added back into the message before the delta is taken. Example: currentHp 80, My_hp 50,
	/// remaining bomb damage 20 gives 70, a delta of -10, so ChangeHp(-10). Only decreases are
	/// applied; the message object is changed in place.
	/// </summary>
	public bool OnUpdateTPlayerHpMessage(UpdateTPlayerHpMessage message)
	{
		player.realHp = (float)message.My_hp;

		// In dynamite, always get realHp from server at the end of duel, so ignore this.
		if (dynamiteWorkingOnPlayer && opponent.item is DynamiteItem)
		{
			DynamiteItem bomb = opponent.item as DynamiteItem;
			message.My_hp += bomb.remainingDamage;
		}

		float delta = (float)message.My_hp - player.currentHp;
		if (delta < 0) {
			player.ChangeHp (delta);
		}
		
		// In dynamite, always get realHp from server at the end of duel, so ignore this.
		if (dynamiteWorkingOnOpponent && player.item is DynamiteItem)
		{
			DynamiteItem bomb = player.item as DynamiteItem;
			message.Opponent_hp += bomb.remainingDamage;
		}

		delta = (float)message.Opponent_hp - opponent.currentHp;
		if (delta < 0) {
			opponent.ChangeHp (delta);
		}
		return true;
	}
	
	/// <summary>
	/// Faults are handled only during the Begin phase; the fault player id is compared with my id
	/// to pick the side.
	/// </summary>
	public bool OnHolsterFaultResponseMessage(HolsterFaultResponseMessage msg)
	{
		if (phase != BehaviourPhase.Begin)
		{
			return false;
		}
		if (msg.Fault_player_id == DuelContext.instance.me.Id)
		{
			PlayerHolsterFault(msg);
		}
		else
		{
			OppHolsterFault(msg);
		}
		return true;
	}
	
	/// <summary>
	/// The global handler sees the result before DealDuelResultMessage reads
	/// context.cachedDuelResultMessage.
	/// </summary>
	public bool OnDuelResult2Message(DuelResult2Message msg)
	{
		HNMessageHandler.instance.OnDuelResult2Message(msg);
		
		StartCoroutine(DealDuelResultMessage());
		Invoke("UnregisterHandlers", 0f);//delay it a little, because of somewhere will call OnDuelResult2Message in stop

		return true;
	}

	/// <summary>
	/// Multi-touch and the dust effect are stopped at once; the animation runs in a coroutine.
	/// </summary>
	public bool OnDuelFinishMessage(DuelFinishMessage msg)
	{
		Input.multiTouchEnabled = false;
		player.TryToStopDustEffect();
		StartCoroutine(OnDuelFinishMessageCo(msg));
		return false;
	}

	/// <summary>
	/// Only NORMAL_END plays an animation; for other results playingDuelFinishAnima stays false and
	/// DealDuelResultMessage carries on at once. On a win, the player's win coroutine is awaited,
	/// then the opponent's death time plus 0.5 s; on a loss, the coffin, the opponent's win and the
	/// player's death time play while the GUI ends. The flag is cleared one frame after the loading
	/// mask shows.
	/// </summary>
	public IEnumerator OnDuelFinishMessageCo(DuelFinishMessage msg) {
		DuelContext context = DuelContext.instance;
		if (msg.Result == DUEL_RESULT_CODE.NORMAL_END)
		{
			playingDuelFinishAnima = true;

			while (dynamiteWorkingOnPlayerOrOpponent) {
				yield return null;
			}

			float duration = 0f;
			if (context.me.Id == msg.Winner_id)
			{
				opponent.Stop();
				yield return StartCoroutine(player.OnWin());
				duration += opponent.OnDie() + 0.5f;
			}
			else
			{
				LoadAndPlayCoffinAnimation();
				
				opponent.OnWin();
				duration += player.OnDie();

				if (gui != null) {
					gui.End();
				}
			}
			yield return new WaitForSeconds(duration);
			LoadingMask.Instance.Show(true, true, false);
			yield return null;
			playingDuelFinishAnima = false;
		}
	}
	
	/// <summary>
	/// Runs the opponent's item, if any; OnItemBeAppliedMessage runs the player's own item the same
	/// way. Both return true even with no item.
	/// </summary>
	public bool OnApplyItemMessage(ApplyItemMessage msg)
	{
		HNDebug.Log("[DuelScene OnApplyItemMessage]");
		if (opponent.item != null)
		{
			opponent.item.ApplyToPlayer();
		}
		return true;
	}
	
	public bool OnItemBeAppliedMessage(ItemBeAppliedMessage msg)
	{
		HNDebug.Log("DuelScene.OnItemBeAppliedMessage >> Received ItemBeAppliedMessage");
		if (player.item != null)
		{
			player.item.ApplyToPlayer();
		}
		return true;
	}

	virtual public void SendEscapeMessage()
	{
		EscapeMessage message = new EscapeMessage();
		SocketsManager.instance.Send(message);
	}

	/// <summary>
	/// Only the first finger is handled, and only while Running. A touch on the run button is
	/// flagged instead of forwarded, so its finger-up and drags are skipped too.
	/// </summary>
	virtual public void OnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		if (fingerIndex != 0 || !Running) {
			return;
		}
		// NGUIAlert.OnTouch only receive event from NGUI objects, so we need also ignore debug panel
		if (player.isDebugPanelShowing)
		{
			return;
		}
		if (gui.RunButtonIsAt (fingerPos)) {
			hitRunButton = true;
		}else{
			player.OnFingerDown (fingerPos);
		}
	}

	virtual public void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if (fingerIndex != 0 || !Running) {
			return;
		}
		// NGUIAlert.OnTouch only receive event from NGUI objects, so we need also ignore debug panel
		if (player.isDebugPanelShowing)
		{
			return;
		}
		if (hitRunButton) {
			hitRunButton = false;
		}else{
			player.OnFingerUp (fingerPos);
		}
	}
	
	virtual public void OnDrag(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		if (fingerIndex != 0) {
			return;
		}
		if (hitRunButton) {
			return;
		}
		player.OnDrag (delta);
	}

	/// <summary>
	/// The socket handler is removed whenever the base scene reports it appeared; the finger
	/// handlers are left registered.
	/// </summary>
	public override void SceneDidAppear()
	{
		base.SceneDidAppear();
		SocketsManager.instance.UnregisterMessageHandler(this);
	}
	
	/// <summary>
	/// The drag handler is added only in the macOS editor. Removing a handler that was never added
	/// is a no-op for C# events, so UnregisterHandlers' broader editor check stays harmless.
	/// </summary>
	virtual protected void RegisterHandlers()
	{
		SocketsManager.instance.RegisterMessageHandler(this);
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnFingerUp += OnFingerUp;
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			FingerGestures.OnDragMove += OnDrag;
		}
	}
	
	virtual protected void UnregisterHandlers()
	{
		SocketsManager.instance.UnregisterMessageHandler(this);
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnFingerUp -= OnFingerUp;
		if (Application.isEditor)
		{
			FingerGestures.OnDragMove -= OnDrag;
		}
	}
	
	protected void BeginMoniteringDynamite()
	{
		if (moniteringDynamite)
		{
			return;
		}
		
		moniteringDynamite = true;
		Messenger.AddListener(MessengerEventType.DYNAMITE_BEGIN_ON_PLAYER, OnDynamiteBeginOnPlayer);
		Messenger.AddListener(MessengerEventType.DYNAMITE_END_ON_PLAYER, OnDynamiteEndOnPlayer);
		Messenger.AddListener(MessengerEventType.DYNAMITE_BEGIN_ON_OPPONENT, OnDynamiteBeginOnOpponent);
		Messenger.AddListener(MessengerEventType.DYNAMITE_END_ON_OPPONENT, OnDynamiteEndOnOpponent);
	}
	
	protected void EndMoniteringDynamite()
	{
		if (!moniteringDynamite)
		{
			return;
		}
			
		moniteringDynamite = false;
		Messenger.RemoveListener(MessengerEventType.DYNAMITE_BEGIN_ON_PLAYER, OnDynamiteBeginOnPlayer);
		Messenger.RemoveListener(MessengerEventType.DYNAMITE_END_ON_PLAYER, OnDynamiteEndOnPlayer);
		Messenger.RemoveListener(MessengerEventType.DYNAMITE_BEGIN_ON_OPPONENT, OnDynamiteBeginOnOpponent);
		Messenger.RemoveListener(MessengerEventType.DYNAMITE_END_ON_OPPONENT, OnDynamiteEndOnOpponent);
	}

	/// <summary>
	/// Sheriff text is attached to the player, and HP moves to the server value in either
	/// direction: msg.Hp 60 with currentHp 100 gives ChangeHp(-40).
	/// </summary>
	private void PlayerHolsterFault(HolsterFaultResponseMessage msg)
	{
		GameObject faultText = Instantiate(Resources.Load("Duel/NGUISheriffPrefab")) as GameObject;
		faultText.transform.parent = player.transform;

		player.ChangeHp ((float)(msg.Hp - player.currentHp));
	}

	private void OppHolsterFault(HolsterFaultResponseMessage msg)
	{
		// The opponent's sheriff text is skipped while the opponent has the lasso mark; the HP
		// change still applies.
		if( !opponent.lassoMark )
		{
			GameObject faultText = Instantiate( Resources.Load( "Duel/NGUISheriffToOppPrefab" ) ) as GameObject;
			faultText.transform.parent = opponent.transform;
		}
		opponent.ChangeHp( (float)(msg.Hp - opponent.currentHp) );
	}
	
	void LoadAndPlayCoffinAnimation()
	{
		coffin = ((GameObject)Instantiate(Resources.Load("Duel/CoffinPrefab"))).GetComponent<CoffinScript>();
		StartCoroutine(coffin.PlayAnimation());
	}
	
	/// <summary>
	/// Reads the cached result first, waits for the finish animation, then shows the loading mask.
	/// Mastery points come from the first MASTERY item: updated 150 against owned 120 gives 30. The
	/// reward animation is flagged when bounty, mastery or money went up. The scene stops if it is
	/// still Running before the result opens.
	/// </summary>
	IEnumerator DealDuelResultMessage()
	{
		DuelContext context = DuelContext.instance;
		// ShowDuelResult with another scene
		DuelResult2Message resultMsg = null;
		if (context != null) {
			resultMsg = context.cachedDuelResultMessage;
		}
		
		while (playingDuelFinishAnima) {
			yield return null;
		}
		
		LoadingMask.Instance.Show(false, false, true);
		
		if (resultMsg != null) {
			// For bullet master achievement, save the mastery point before duel.
			if (resultMsg.Updated_items != null) {
				for (int i = 0; i < resultMsg.Updated_items.Count; i++) {
					TPlayerItem updatedItem	= resultMsg.Updated_items[i];
					if (ItemConfigManager.GetItemType(updatedItem.Slug) == ITEM_TYPE.MASTERY)
					{
						TPlayerItem origItem = UserContext.instance.GetPlayerItem(updatedItem.Slug);
						context.collectedMasteryPoint = updatedItem.Mastery_point - origItem.Mastery_point;
						break;
					}
				}
			}
			
			TPlayer winner = resultMsg.Winner;
			TPlayer loser = resultMsg.Loser;
			// My side's post-duel record, compared below with my pre-duel record in context.me.
			TPlayer reward = (context.me.Id == winner.Id ? winner : loser);
			
			// 1.Check if my player money/bounty is reward.
			if ( reward.Collected_level_bounty > context.me.Collected_level_bounty 
				|| context.collectedMasteryPoint > 0
				|| reward.Money > context.me.Money )
			{
				UserContext.instance.needToPlayRewardAnim = true;
			}
		}
		
		// 2.END current duel context state.
		if (Running)
		{
			Stop();
		}
		
		// 3.Open DuelResult(In NGUI, no more uiCam used)
		DuelResult.Open();
		
		if (guiCamera)
			guiCamera.enabled = false;
	}

	/// <summary>
	/// Replays the faults in order, then clears the queue even if some were ignored for being
	/// outside the Begin phase.
	/// </summary>
	private void HandleHolsterFaultMessages()
	{
		if (HNMessageHandler.instance.holsterfaultMsgs.Count == 0)
		{
			return;
		}

		for ( int i = 0 ; i < HNMessageHandler.instance.holsterfaultMsgs.Count ; ++i )
		{
			OnHolsterFaultResponseMessage( (HolsterFaultResponseMessage)HNMessageHandler.instance.holsterfaultMsgs[ i ] );
		}
		HNMessageHandler.instance.holsterfaultMsgs.Clear();
	}

	public void Pause()
	{
		// Only valid during the tutorial's fixed steps; afterwards it throws.
		if (TutorialUtils.FixedStepsFinished)
		{
			// Since we've redesigned the tutorial duel scene, this should no longer be called.
			throw new Exception("Shouldn't be called except in tutorial ");
		}
		opponent.Pause();
		player.Pause();
		if (robot != null)
		{
			robot.Pause();
		}
	}

	public void Resume()
	{
		if (TutorialUtils.FixedStepsFinished)
		{
			throw new Exception("Shouldn't be called except in tutorial");
		}

		opponent.Resume();
		player.Resume();
		if (robot != null)
		{
			robot.Resume();
		}
	}

	/// <summary>
	/// Going to background stops a running duel; coming back does not restart it.
	/// </summary>
	public virtual void OnApplicationEnterBackground(bool paused)
	{
		if (paused)
		{
			HNDebug.Log("OnApplicationPause(true) in DuelScene");
			if (Running)
			{
				Stop();
			}
		}
	}

	/// <summary>
	/// Used as a set of tutorial actions already logged in this scene instance.
	/// </summary>
	protected Hashtable firstActivityInTutorial = new Hashtable();

	/// <summary>
	/// Only logged once.
	/// </summary>
	/// <param name="action"></param>
	public void LogTutorialDuel(LogSystem.TUTORIAL_ACTION action)
	{

		// Only level 1 logs. Every call logs, and isFirst is true only for the first call with a
		// given action.
		if (!TutorialUtils.IsLevel1)
		{
			return;
		}
		bool isFirst = false;
		if( !firstActivityInTutorial.ContainsKey( action ) )
		{
			firstActivityInTutorial.Add( action , null );
			isFirst = true;
		}

		LogSystem.LogTutorialStage(
			LogSystem.TUTORIAL_SUBSTAGE.DUEL
			, action
			, string.Empty
			, isFirst
		);
	}

	/// <summary>
	/// Temporary robot to mock the opponent, with fixed settings in all duels.
	/// </summary>
	protected class Robot
	{
		private RobotInfo info;
		private float nextFireTime;

		/// <summary>
		/// About one shot in five is tagged as a head hit.
		/// </summary>
		private const float HIT_HEAD_PROB = 0.2f;

		public Robot()
		{
			info = new RobotInfo();
			// The first shot can come no earlier than minFireInterval after creation.
			nextFireTime = Time.time + info.minFireInterval;
		}

		public Robot(RobotInfo info)
		{
			this.info = info;
			nextFireTime = Time.time + info.minFireInterval;
		}

		/// <summary>
		/// After each shot the next one is scheduled a random minFireInterval to maxFireInterval
		/// later.
		/// </summary>
		public void Update()
		{
			if ((Time.time > nextFireTime)
			    && DuelManager.duelScene.player.IsAlive()
			    && DuelManager.duelScene.opponent.IsAlive())
			{
				Shoot();
				nextFireTime = Time.time + UnityEngine.Random.Range(info.minFireInterval, info.maxFireInterval);
			}
		}

		/// <summary>
		/// With probability shootRatio the shot hits for a random damage in range, else it deals 0.
		/// When shouldLose, damage is capped so the player keeps at least 10 HP: with 30 HP, 35
		/// becomes 20; with 8 HP the cap goes negative and clamps to 0. A shoot message then an HP
		/// update are fed through the scene's own handlers.
		/// </summary>
		private void Shoot()
		{
			DuelScene scene = DuelManager.duelScene;
			float damage = 0;
			if (UnityEngine.Random.value < info.shootRatio)
			{
				damage = UnityEngine.Random.Range(info.minDamage, info.maxDamage);
			}

			if (info.shouldLose)
			{
				damage = Mathf.Max(Mathf.Min(damage, scene.player.currentHp - 10), 0);
			}

			ShootMessage shootMsg = new ShootMessage();
			shootMsg.Hp = damage;
			if (UnityEngine.Random.value < HIT_HEAD_PROB)
			{
				shootMsg.Hit_part_color = PLAYER_PART_COLOR.HEAD;
			}

			UpdateTPlayerHpMessage updateHPMsg = new UpdateTPlayerHpMessage();
			updateHPMsg.My_hp = scene.player.currentHp - damage;
			updateHPMsg.Opponent_hp = scene.opponent.currentHp;
			updateHPMsg.Opp_corrected_hp = 0;

			scene.OnShootMessage(shootMsg);
			scene.OnUpdateTPlayerHpMessage(updateHPMsg);
		}

		public void Pause()
		{
			// No finite time exceeds infinity, so Update never fires until Resume schedules a new
			// time.
			nextFireTime = float.PositiveInfinity; // to prevent shooting while paused.
		}

		public void Resume()
		{
			nextFireTime = Time.time + UnityEngine.Random.Range(info.minFireInterval, info.maxFireInterval);
		}
	}
}
