/*
 * Runs the holster step before a duel: a smoothed accelerometer reading becomes a 0–1 progress
 * value that moves the rip, spins the wheel and swaps red and green objects when holstered. Start
 * registers for socket messages and begins loading the duel scene asynchronously.
 * OnDuelStartMessage, or SetDuelStartForTutorial in the tutorial, records a ready time and a wait
 * in seconds. Update then plays the start sound shortly before the wait ends and calls StartDuel
 * once it has passed and the duel scene is loaded. Duel messages that arrive in the meantime are
 * queued in DuelContext, and a result message opens the result screen once.
 */
using Holoville.HOTween;
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * Holstering
 **/

public class HolsterScene : HNBaseBehaviour
{    
    public static HolsterScene instance { get; private set; }

    /// <summary>
    /// Weight of each new accelerometer sample in the running average.
    /// </summary>
    private float accelerationSmoothing = 0.2f;
    /// <summary>
    /// Subtracted from the smoothed reading; progress reaches 1 once the reading passes 1 - 0.4 =
    /// 0.6 minus nothing, i.e. at a reading above 0.4.
    /// </summary>
    private float holsteringLimit = 0.4f; // [0,1]
    /// <summary>
    /// How many seconds before the duel begins the start sound plays.
    /// </summary>
    private float duelStartSoundForwardSec = 0.3f;
    private static string HOLSTER_IMAGE_ANDROID = "Holster/holster-hand";

    private bool holstered;
    private bool previousHolstered;
    private DuelResult2Message duelResultMessage;

    public Rip rip;
    public GameObject wheel;
    public GameObject hand;
    public List<GameObject> redObjects;
    public List<GameObject> greenObjects;

    /// <summary>
    /// Any value above 0.01 in size replaces the accelerometer-based progress.
    /// </summary>
    public float debugProgress; // for debug

    private float accelerationValue;
    private float progress;

    private AsyncOperation duelSceneLoading;

    /// <summary>
    /// Time.time when the current holster began; the tutorial duel starts tutorialWaiting seconds
    /// after it.
    /// </summary>
    private float timerForTutorial;
    public float tutorialWaiting;
    private bool holsterTrigger;
    private bool duelForTutorialStarted; //only one time
    private bool duelResultStarted; //only one time

    /// <summary>
    /// readyTime and waitStartTime set when the duel will start: waitStartTime seconds after
    /// readyTime.
    /// </summary>
    private DateTime readyTime;
    private double waitStartTime;
    private bool isReady;
    private bool playDuelStartSound;

    public void Awake()
    {
        HolsterScene.instance = this;
        string holsterImage = HolsterScene.HOLSTER_IMAGE_ANDROID;
        // If the texture is missing, the hand keeps its existing material texture.
        Texture2D texture = Resources.Load(holsterImage) as Texture2D;
        if (texture == null) {
            HNDebug.Log("[Holster] Missing image " + holsterImage);
            return;
        }
        hand.renderer.material.mainTexture = texture;
    }

    public void Start()
    {
        GamePlayState.EnterScene(this);
        DuelContext.instance.skipHolster = false;
        CacheReferences();
        
        // logging
        if (TutorialUtils.IsWildcat) {
            LogTutorialHolster(LogSystem.TUTORIAL_ACTION.APPEAR_HOLSTER);
        }
            
        SocketsManager.instance.RegisterMessageHandler(this);
        ShowHolsterGui(false);

        // load DuelScene
        duelSceneLoading = DuelManager.OpenAsync();

        // In the editor the tutorial duel starts after 5 seconds even without holstering.
        if (TutorialUtils.IsWildcat && Application.isEditor) {
            Invoke("SetDuelStartForTutorial", 5);
        }

        Begin();
    }

    /// <summary>
    /// Builds a start message from fixed player data and passes it through the normal start path.
    /// </summary>
    public void MockBossStartDuel()
    {
        var msg = new DuelStartMessage();
        msg.Conf = new TDuelConf();

        msg.My_data = MockPlayerData(120, "hp_20", 209);
        msg.Opponent_data = MockPlayerData(1, "lasso_1", 1000);

        OnDuelStartMessage(msg);
    }

    // for data mock
    TPlayerData MockPlayerData(int hp, string itemName, int playerID)
    {
        return new TPlayerData()
        {
            Duel_secondary_item = MockSecondaryItem(itemName),
            State = 1,
            Duel_weapon_item = MockWeapon(),
            Mv = 10.0,
            Player_id = playerID,
            Protection = 0.0,
            Base_hp = hp,
            Dodge_ratio = 0.0,
            Hp = hp,
            Max_hp = hp
        };
    }

    TPlayerItem MockSecondaryItem(string itemName)
    {
        return new TPlayerItem()
        {
            Owned_qty = 1,
            Slug = itemName,
            Level = 1,
            Mastery_point = 20
        };
    }

    TPlayerItem MockWeapon()
    {
        return new TPlayerItem()
        {
            Slug = "rusty-shotgun",
            Level = 1,
            Mastery_point = 20
        };
    }

    /// <summary>
    /// Runs at most once, and only while the scene is running and a DuelContext exists. Setting the
    /// wait equal to the sound lead puts the sound window between 0 and 0.3 seconds after the ready
    /// time, and the duel right after it.
    /// </summary>
    private void SetDuelStartForTutorial()
    {
        if (duelForTutorialStarted)
            return;
        if (!Running || DuelContext.instance == null)
            return;

        DuelStartMessage msg = TutorialUtils.MockDuelStartMessage(DuelContext.instance.opponent);
        HNMessageHandler.instance.SetDuelData(msg);

        isReady = true;
        playDuelStartSound = true;
        readyTime = DateTime.Now;
        waitStartTime = duelStartSoundForwardSec;

        duelForTutorialStarted = true;
    }

    public override void End()
    {
        SocketsManager.instance.UnregisterMessageHandler(this);
        UnityEngine.Object.Destroy(objectRef);
    }

    public void Update()
    {
        if(!Running)
            return;

        // The GUI swaps and the holster sound plays only on a frame where the state changes.
        if (holstered != previousHolstered) {
            ShowHolsterGui(holstered);
            if (holstered) {            
                ChallengeAudioController.instance.PlayHolsterSound();
            }
        }

        previousHolstered = holstered;

        // Exponential smoothing: with a previous value of 0 and a sample of 0.5, the new value is
        // 0.5 × 0.2 = 0.1.
        accelerationValue = Input.acceleration.y * accelerationSmoothing + accelerationValue * (1 - accelerationSmoothing);
        // A smoothed value of 0.5 gives 1.1, which counts as holstered and is capped at 1; a value
        // of -0.7 gives -0.1, which becomes 0.
        progress = 1 + accelerationValue - holsteringLimit;

        if (Mathf.Abs(debugProgress) > 0.01f)
            progress = debugProgress;

        if (progress > 1)
        {
            holstered = true;
            progress = 1;
        }
        else
        {
            holstered = false;
        }
        
        if (progress < 0)
            progress = 0;

        rip.position = progress;

        // Holstering spins the wheel at 90 degrees per second and, on the first holstered frame,
        // records the start time and logs it.
        if (holstered) {
            wheel.transform.Rotate(Vector3.forward * 90 * Time.deltaTime);
            if (!holsterTrigger) {
                timerForTutorial = Time.time;
                holsterTrigger = true;
                LogTutorialHolster(LogSystem.TUTORIAL_ACTION.HOLSTER_INIT);
            }

            if (timerForTutorial + tutorialWaiting < Time.time && TutorialUtils.IsWildcat) {
                SetDuelStartForTutorial();
                LogTutorialHolster(LogSystem.TUTORIAL_ACTION.DUEL_START_FOR_TUTORIAL);
            }
        } else {            
            // Dropping out of the holster logs a cancel only if a holster had begun.
            if (holsterTrigger)
                LogTutorialHolster(LogSystem.TUTORIAL_ACTION.HOLSTER_CANCEL);
            holsterTrigger = false;
        }

        if (isReady) {

            double s = Misc.TimeIntervalBetween(readyTime, DateTime.Now);

            // With a wait of 3 seconds, the sound plays on a frame between 2.7 and 3 seconds after
            // the ready time, and the duel starts on the first frame after 3 seconds once loading
            // is done and the duel player exists. A frame that jumps past 3 seconds skips the
            // sound.
            if (s > (waitStartTime - duelStartSoundForwardSec) && s < waitStartTime && playDuelStartSound) {
                DuelManager.duelScene.PlayDuelStartSound();
                playDuelStartSound = false;
            } else if (s > waitStartTime && duelSceneLoading != null && duelSceneLoading.isDone && 
                       DuelManager.duelScene != null && DuelManager.duelScene.player != null) {
                StartDuel();
                isReady = false;
            }
        }

        if (duelResultMessage != null && !duelResultStarted) {
            BeginResultAndEndDuel();
        }
    }

    /// <summary>
    /// Logs only during tutorial level 1.
    /// </summary>
    public void LogTutorialHolster(LogSystem.TUTORIAL_ACTION action)
    {
        if (!TutorialUtils.IsLevel1)
            return;

        LogSystem.LogTutorialStage(
            LogSystem.TUTORIAL_SUBSTAGE.HOLSTER,
            action,
            LogSystem.TUTORIAL_CLICK_TYPE.NONE);
    }

    private void ShowHolsterGui(bool holstered)
    {
        if (holstered)
        {
            foreach (GameObject go in greenObjects)
                go.SetActive(true);

            foreach (GameObject go in redObjects)
                go.SetActive(false);
        }
        else
        {

            foreach (GameObject go in greenObjects)
                go.SetActive(false);

            foreach (GameObject go in redObjects)
                go.SetActive(true);
        }
    }

    public bool OnDuelStartMessage(DuelStartMessage msg) {
        HNDebug.Log("OnDuelStartMessage = " + msg);

        HNMessageHandler.instance.SetDuelData(msg);

        // The wait is the server's holster stop time in local time minus now, then shortened by
        // half the average latency.
        DateTime startServerTime = Misc.EpochToUniversalTime(msg.Conf.Holster_scene_stop_time);
        DateTime startLocalTime = SocketsManager.instance.curSocket.ConvertToLocalTime(startServerTime);
        waitStartTime = (float)Misc.TimeIntervalBetween(DateTime.UtcNow, startLocalTime);

        isReady = true;
        playDuelStartSound = true;
        readyTime = DateTime.Now;
        
        if (SocketsManager.instance.curSocket != null) {
            waitStartTime -= SocketsManager.instance.curSocket.avgLatency / 2;
        }
        
        return true;
    }

    /// <summary>
    /// A player who isn't holstered at start sends a holster fault, unless the gesture is skipped
    /// in settings or the tutorial is running.
    /// </summary>
    private void StartDuel() {
        DuelManager.duelScene.player.holsterFault = false;
        if (!holstered && !Settings.skipHolsterGesture && !TutorialUtils.IsWildcat) {
            SocketsManager.instance.Send(new HolsterFaultMessage());
            DuelManager.duelScene.player.holsterFault = true;
        }
        DuelManager.duelScene.Begin();
        HNVibrator.Vibrate();
    }

    /// <summary>
    /// Stored for Update, which opens the result screen only once.
    /// </summary>
    public bool OnDuelResult2Message(DuelResult2Message msg) {
        HNMessageHandler.instance.OnDuelResult2Message(msg);
        duelResultMessage = msg;
        return true;
    }

    private void BeginResultAndEndDuel() {
        duelResultStarted = true;

        DuelResult.Open();
    }

    public void OnDestroy() {
        SocketsManager.instance.UnregisterMessageHandler(this);

        HolsterScene.instance = null;
    }

    public virtual void OnEnable()
    {
        HNDeviceMessage.Instance().AddObserver(this.gameObject);
    }

    public virtual void OnDisable()
    {
        HNDeviceMessage.Instance().DelObserver(this.gameObject);
    }

    public void OnApplicationEnterBackground(bool paused) {
        HNDebug.Log("OnApplicationPause(" + paused + ") in HolsterScene");
        // Going to the background stops the scene.
        if (paused) {
            Stop();
        }
    }

    public bool OnApplyItemMessage(ApplyItemMessage msg) {
        CachePendingDuelMsg(msg);
        return true;
    }

    public bool OnItemBeAppliedMessage(ItemBeAppliedMessage msg) {
        CachePendingDuelMsg(msg);
        return true;
    }

    public bool OnShootMessage(ShootMessage msg) {
        CachePendingDuelMsg(msg);
        return true;
    }

    public bool OnUpdateTPlayerHpMessage(UpdateTPlayerHpMessage msg) {
        CachePendingDuelMsg(msg);
        return true;
    }

    /// <summary>
    /// Duel messages received during the holster step are queued for the duel scene, or dropped
    /// when there is no DuelContext.
    /// </summary>
    private void CachePendingDuelMsg(Thrift.Protocol.TBase msg) {
        if (DuelContext.instance == null)
            return;
        DuelContext.instance.EnqueuePendingDuelMsg(msg);
    }
}
