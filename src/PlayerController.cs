/*
 * Runs the local player's side of a duel. Each frame, Update turns the camera from accelerometer
 * or gyroscope tilt, uses that tilt to start and finish reloads, and advances zoom and the lasso
 * flip. The touch handlers either fire the weapon or apply the secondary item. TryToShoot casts
 * spread rays, sums per-part damage, adjusts it for the opponent's passive item and the player's
 * buffs, and sends a ShootMessage through SocketsManager. Incoming hits arrive through OnShot,
 * which shakes the camera using tables built by initShakeEffect. The weapon field is null until
 * Begin has run, and Update, TryToShoot and the touch handlers all dereference it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Relies on Running, transformRef, CameraRef and animationRef from HNBaseBehaviour; Start fills
/// the cached references through CacheReferences.
/// </summary>
public class PlayerController : HNBaseBehaviour {
    /// <summary>
    /// Base blend weights that DetectAccelerometer passes to LowFassFilter for each acceleration
    /// axis; a smaller value makes the filtered value follow new samples more slowly.
    /// </summary>
    private const float LOW_PASS_FILTER_FACTOR_X = 0.1f;
    private const float LOW_PASS_FILTER_FACTOR_Y = 0.1f;
    private const float LOW_PASS_FILTER_FACTOR_Z = 0.1f;
    /// <summary>
    /// Device tilt treated as neutral; Awake turns it into balancedVectorNorm = (sin 45°, −cos 45°)
    /// ≈ (0.707, −0.707), the axis onto which the y/z acceleration is projected.
    /// </summary>
    private const float BALANCED_ANGLE = 45.0f;
    /// <summary>
    /// For the accelerometer, Awake and Resume turn this into a cursor threshold (31 − 45) / 30 ≈
    /// −0.467. For the gyroscope, IsReloadAttitude compares the relative pitch in degrees with it
    /// directly.
    /// </summary>
    private const float RELOAD_ANGLE = 31.0f;
    /// <summary>
    /// Gives the threshold (0 − 45) / 30 = −1.5, a cursor value far below the normal −0.467, so
    /// accelerometer reloads become much harder to reach.
    /// </summary>
    private const float NO_NEED_RELOAD_ANGLE = 0.0f;
    /// <summary>
    /// Degrees of camera angle per unit of cursor in CursorToRotation; the _RANGE_ constants clamp
    /// the result, e.g. cursor.x 0.5 × 75 = 37.5° becomes 30°.
    /// </summary>
    private const float TILT_ANGLE_VERTICAL = 30.0f;
    private const float TILT_ANGLE_HORIZONTAL = 75.0f;
    private const float TILT_ANGLE_RANGE_VERTICAL = 40.0f;
    private const float TILT_ANGLE_RANGE_HORIZONTAL = 30.0f;
    /// <summary>
    /// Phases advance OFF → TURN_OVER (camera rolls 180°) → FLIPPING (FlipEffect loops) → TURN_BACK
    /// (rolls back) → OFF; UpdateTurnOver and StopFlipEffect perform the transitions.
    /// </summary>
    private const int FLIP_PHASE_OFF = 0;
    private const int FLIP_PHASE_TURN_OVER = 1;
    private const int FLIP_PHASE_FLIPPING = 2;
    private const int FLIP_PHASE_TURN_BACK = 3;
    /// <summary>
    /// Seconds between aiming-prompt checks, and the degrees of aim movement that hide a visible
    /// prompt or keep a hidden one from reappearing.
    /// </summary>
    private const float AIMING_PROMPT_CHECKING_INTERVAL = 3.0f;
    private const float AIMING_PROMPT_ANGLE_OFFSET_LIMIT = 10.0f;
    public AudioClip glassBreaksSound;

    /// <summary>
    /// Begin sets both values to Max_hp; afterwards only currentHp is changed here, by ChangeHp,
    /// and IsAlive tests currentHp.
    /// </summary>
    [HideInInspector]
    public float realHp;
    public float currentHp;

    /// <summary>
    /// Created in Begin; null before that.
    /// </summary>
    [HideInInspector]
    public Weapon weapon;
    /// <summary>
    /// Time.time of the last shot attempt that passed the interval check; TryToShoot enforces
    /// Shoot_interval against it.
    /// </summary>
    private float latestShootingTimestamp;

    /// <summary>
    /// Keys read by StartShakingCamera are intensity, speed, duration and decay; initShakeEffect
    /// fills these from the weapon or from the opponent's weapon config.
    /// </summary>
    public Hashtable shakeEffectNonHead;
    public Hashtable shakeEffectHead;
    
    /// <summary>
    /// Filled asynchronously by OnDuelItemLoaded, so it stays null until the item loader calls
    /// back; the code that reads it tests it first.
    /// </summary>
    [HideInInspector]
    public BaseDuelItem item;

    /// <summary>
    /// Selects the lifetime and scaling applied in AddBulletHole.
    /// </summary>
    public enum bulletHoleTargetType : int
    {
        SKYBOX = 0,
        BUILDINGS,
        AVATAR,
        GROUND
    }

    /// <summary>
    /// Awake multiplies this by the aspect ratio × 1.5, e.g. 1136×640 gives 1.775 × 1.5 × 10 ≈
    /// 26.6°. It replaces the vertical clamp while the opponent has lassoMark set.
    /// </summary>
    private float TILT_ANGLE_RANGE_VERTICAL_WHEN_LASSO = 10.0f;
    /// <summary>
    /// ShowDustEffect waits distance / BULLET_SPEED + DUST_EFFECT_DELAY_BASE; a hit 80 units away
    /// waits 0.05 + 0.1 = 0.15 s.
    /// </summary>
    public float BULLET_SPEED = 1600f;
    public float DUST_EFFECT_DELAY_BASE = 0.1f;
    /// <summary>
    /// FOV restored by ResetCamera and passed through SetCamera to both cameras.
    /// </summary>
    public float defaultVerticalFOV = 35f;

    // Weapon may have a recoil effect when shooting
    public float hitRecoilRatio = 1f;
    
    /// <summary>
    /// Starts false. It becomes true when the weapon is seen outside the reload attitude, when a
    /// shot empties the magazine, or in Begin under holsterFault. UpdateWeapon starts a reload only
    /// while it is true.
    /// </summary>
    private bool canReload;

    /// <summary>
    /// When set, Begin samples the aim once and arms canReload at once if the player is not already
    /// tilted into reload.
    /// </summary>
    [HideInInspector]
    public bool holsterFault = false;

    /// <summary>
    /// Aim input in cursor units; on a device DetectAccelerometer overwrites it every aiming frame,
    /// in the editor only OnDrag moves it. Its y is also compared with reloadAttitude.
    /// </summary>
    private Vector2 cameraCursor;
    /// <summary>
    /// Cursor y below this value counts as the reload attitude when aiming with the accelerometer.
    /// </summary>
    private float reloadAttitude;
    private Vector2 balancedVectorNorm;
    private bool enableGyro;
    /// <summary>
    /// Last gyro-derived camera angles; SetAimingPromptState reads y on its first call.
    /// </summary>
    private Vector3 cameraEulerAngles;
    /// <summary>
    /// Relative gyro Euler angles before clamping; IsReloadAttitude reads x, so reload detection
    /// ignores the aiming clamps.
    /// </summary>
    private Vector3 relativeGyroEulerAngles;
    /// <summary>
    /// Vector3.zero means no sample yet; DetectAccelerometer then seeds the filter with the raw
    /// reading.
    /// </summary>
    private Vector3 preAcceleration = Vector3.zero;

    /// <summary>
    /// Sum of absolute per-frame aim changes since the last prompt reset.
    /// </summary>
    private float accHorAngleOffset = 0f;
    /// <summary>
    /// Aim angle at the moment the prompt was last shown; the prompt hides once aim is 10° away
    /// from it.
    /// </summary>
    private float lastHorAngleToShowAimingPrompt = 0f;
    /// <summary>
    /// −1 marks the prompt logic as not yet initialised; otherwise it is the Time.time of the next
    /// check.
    /// </summary>
    private float hideAimingPromptUtilTime = -1f;

    /// <summary>
    /// Each axis is −1 when the matching user flip setting is 0 and +1 otherwise; it multiplies the
    /// yaw and pitch angles.
    /// </summary>
    [HideInInspector]
    public Vector2 flipAxis;
    /// <summary>
    /// Both rects are in pixels scaled by SCREEN_SCALE. switchBtnRect is tested after
    /// SwitchButtonIsAt flips y, so its y counts from the top edge, while itemRect is tested
    /// against the unflipped position.
    /// </summary>
    private Rect itemRect = new Rect(0f, 0f, 102f * GameUtils.SCREEN_SCALE.x, 105f * GameUtils.SCREEN_SCALE.y);
    private Rect switchBtnRect = new Rect(200f * GameUtils.SCREEN_SCALE.x, 30f * GameUtils.SCREEN_SCALE.y, 100f * GameUtils.SCREEN_SCALE.x, 25f * GameUtils.SCREEN_SCALE.y);

    /// <summary>
    /// Captured in Start and restored by ForceToStopLassoEffect.
    /// </summary>
    [HideInInspector]
    public Vector3 cameraOriginalRotation;
    /// <summary>
    /// Any phase other than OFF sends Update down the flip path and swaps the axes used for aiming.
    /// </summary>
    [HideInInspector]
    public int flipEffectPhase;
    /// <summary>
    /// Completed FlipEffect loops, planned loops, and degrees rolled so far in the current 180°
    /// turn.
    /// </summary>
    private int flipCounter;
    private int flipTimes;
    private float angleCounter;
    
    /// <summary>
    /// Clips handed over by StartLassoEffect: the swing plays at the start and between loops, the
    /// fall plays when the flip stops.
    /// </summary>
    private AudioClip lassoSwingSound;
    private AudioClip lassoFallSound;
    
    /// <summary>
    /// hasEverShot makes TestHasEverShot run its tutorial step once; paused is toggled only by
    /// Pause and Resume.
    /// </summary>
    private bool hasEverShot;
    private bool paused;
    /// <summary>
    /// FlipEffect plays at 4 × 0.4 = 1.6 times normal speed; StartLassoEffect reads that speed back
    /// to count the loops.
    /// </summary>
    private static readonly float lassoFlipSpeedFactor = 0.4f;
    
    /// <summary>
    /// Zoom state set by Zoom and advanced by UpdateZooming; currentFieldOfView also tracks every
    /// SetCamera call.
    /// </summary>
    public float currentFieldOfView;
    private float fromFieldOfView;
    private float toFieldOfView;
    private float zoomDuration;
    private float zoomElapsedTime;
    private float zoomNormalizedTime;
    private bool zooming;

    /// <summary>
    /// Ground holes beyond z = 10 are scaled ×1.5, building holes ×1.5² = 2.25, and sky holes ×4.5.
    /// </summary>
    private float distanceCutoff = 10f;
    private float scaleAmplifier = 1.5f;
    private float skyScaleAmplifier = 4.5f;

    /// <summary>
    /// Static, so they are shared by all instances. They are used instead of the weapon tables when
    /// Settings.duelDebugPanel is Enable, and GUIDebugPanel's sliders edit them.
    /// </summary>
    private static float shakeIntensity = 2f;
    private static float shakeDuration = 3f;
    private static float shakeSpeed = 200f;
    private static float shakeDecay = 0.2f;

    /// <summary>
    /// Pool of 40 bullet holes built in Awake. The initial scale is reapplied on every spawn
    /// because AddBulletHole multiplies the scale.
    /// </summary>
    private GameObjectPool bulletHolePool;
    private Vector3 bulletHoleInitScale;

    /// <summary>
    /// Once set by OnDie, Update skips aiming, weapon and zoom handling.
    /// </summary>
    [HideInInspector]
    public bool isDying;
    public bool isDebugPanelShowing;

    /// <summary>
    /// SetCamera keeps this camera at the same FOV as the main camera; OnWin disables it.
    /// </summary>
    public Camera closeShotCamera;
    public PlayerCameraShaker cameraShaker;
    /// <summary>
    /// Set by OnWin; stops the normal-path aiming, weapon and zoom updates in Update.
    /// </summary>
    protected bool win;

    /// <summary>
    /// Reference width for pellet spread: on a 1280-pixel-wide screen the spread radius doubles.
    /// </summary>
    private static float standardWidth = 640f;

    /// <summary>
    /// Draws an IMGUI tuning panel for the static shake values, only when
    /// Settings.needConnectToServer is true.
    /// </summary>
    public void GUIDebugPanel(){
        if(!Settings.needConnectToServer) return;

        float widthRatio = Screen.width / 320f;
        float heightRatio = Screen.height / 480f;
        // Scales the GUI so the rects below are laid out on a 320×480 canvas; a 640×960 screen
        // gives a scale of 2 on both axes.
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(widthRatio, heightRatio, 1f));

        if(!isDebugPanelShowing){
            // While collapsed, only the ">" button is drawn and it expands the panel on the next
            // GUI pass.
            if(GUI.Button(new Rect(0, 60, 35, 35), ">")){
                isDebugPanelShowing = true;
            }
            return;
        }

        GUILayout.BeginArea(new Rect(10, 60, 300, 400));
        GUILayout.BeginVertical("box");
        GUILayout.Label("Shaking when being shot!");
        GUILayout.BeginHorizontal();
        GUILayout.Label("shakeIntensity: " + shakeIntensity.ToString("#.000"), GUILayout.Width(100));
        shakeIntensity = GUILayout.HorizontalSlider(shakeIntensity, 0.1f, 20.0f);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("shakeDuration: " + shakeDuration.ToString("#.0"), GUILayout.Width(100));
        shakeDuration = GUILayout.HorizontalSlider(shakeDuration, 0.1f, 10.0f);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("shakeSpeed: " + shakeSpeed.ToString("#.000"), GUILayout.Width(100));
        shakeSpeed = GUILayout.HorizontalSlider(shakeSpeed, 200.0f, 5000.0f);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("shakeDecay: " + shakeDecay.ToString("#.000"), GUILayout.Width(100));
        shakeDecay = GUILayout.HorizontalSlider(shakeDecay, 0.0f, 0.3f);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if(GUILayout.Button("OK", GUILayout.Width(100))){
            isDebugPanelShowing = false;
        }
        if(GUILayout.Button("Shake", GUILayout.Width(100))){
            // An empty table gives shake values from the statics only when the debug panel setting
            // is Enable; otherwise the missing keys convert to zero.
            StartShakingCamera(new Hashtable(), 1f);
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    public void Awake () {
        // modify the angle
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        // Applied once per Awake, e.g. 1136 / 640 × 1.5 × 10 ≈ 26.6°.
        TILT_ANGLE_RANGE_VERTICAL_WHEN_LASSO = screenWidth / screenHeight * 1.5f * TILT_ANGLE_RANGE_VERTICAL_WHEN_LASSO;

        // Before the reload tutorial step the threshold becomes −1.5 instead of ≈ −0.467, so
        // tilting does not trigger a reload.
        float feelDirectReloadAngle = RELOAD_ANGLE;
        if(TutorialUtils.IsBeforeReload) feelDirectReloadAngle = NO_NEED_RELOAD_ANGLE;
        reloadAttitude = (feelDirectReloadAngle - BALANCED_ANGLE) / 30.0f;

        // Online play reads the user's axis-flip preferences; offline play uses (1, 1), so no axis
        // is inverted.
        if(Settings.needConnectToServer){
            SetControls();
        }else{
            flipAxis = new Vector2(1f, 1f);
        }

        animation["FlipEffect"].speed = 4f * lassoFlipSpeedFactor;

        float balancedAngleRad = BALANCED_ANGLE * Mathf.Deg2Rad;
        // A phone held at the balanced angle with acceleration (0, −0.707, −0.707) projects to 0
        // on this vector, which gives cursor y = 0.
        balancedVectorNorm = new Vector2(Mathf.Sin(balancedAngleRad), -Mathf.Cos(balancedAngleRad));

        // Sets the FOV to defaultVerticalFOV and recomputes the crosshair position, so
        // closeShotCamera and DuelManager.duelScene must already exist.
        ResetCamera();

        // The pool clones this instantiated copy; InstantiatedCallBack expects each clone to carry
        // the BulletHoleAutoDestructor added to it below.
        GameObject bulletHolePrefab = Instantiate(Resources.Load("Duel/BulletHole")) as GameObject;
        bulletHolePool = GameObjectPool.Create(
            bulletHolePrefab, 40, false,
            new GameObjectPool.InstantiatedCallBack(InstantiatedCallBack)
        );
        bulletHoleInitScale = new Vector3(1, 1, 1);
        // Overwrites the unit scale with the prefab's own scale, which AddBulletHole reapplies
        // before each size adjustment.
        bulletHoleInitScale = bulletHolePrefab.transform.localScale;
        BulletHoleAutoDestructor autoDestructor = bulletHolePrefab.AddComponent<BulletHoleAutoDestructor>();
        autoDestructor.pool = bulletHolePool;
    }

    /// <summary>
    /// Called by the pool for each clone; gives the clone's destructor the pool so the hole can
    /// return itself there.
    /// </summary>
    public void InstantiatedCallBack(GameObject prefab, GameObject clonedObject){
        clonedObject.name = "bulletHolePrefab";
        BulletHoleAutoDestructor autoDestructor = clonedObject.GetComponent<BulletHoleAutoDestructor>();
        autoDestructor.pool = bulletHolePool;
    }

    public void SetControls(){
        // A setting of 0 gives −1, which inverts that axis in both aiming paths.
        float horRatio = UserContext.instance.flipHorizontalControlSetting == 0 ? -1 : 1;
        float verRatio = UserContext.instance.flipVerticalControlSetting == 0 ? -1 : 1;
        flipAxis = new Vector2(horRatio, verRatio);
    }

    // Use this for initialization
    public void Start(){
        // transformRef must be cached before the original rotation is read from it.
        CacheReferences();
        cameraOriginalRotation = transformRef.eulerAngles;
        // Resets the generator that ApplyPassiveItemToOpp uses for the armor roll.
        HNRandom.Reset();
    }

    public void OnDestroy(){
        glassBreaksSound = null;
    }

    /// <summary>
    /// Offline, with no opponent data, the player's own weapon tables are used. Otherwise each
    /// effect of the opponent's weapon config is decoded from binary JSON, cloned, stripped of
    /// isHeadShot and stored as the head or non-head table. A later effect of the same kind
    /// replaces an earlier one.
    /// </summary>
    private void initShakeEffect(DuelContext context){
        if(context.opponentData == null){
            shakeEffectNonHead = weapon.shakeEffectNonHead;
            shakeEffectHead = weapon.shakeEffectHead;
            return;
        }
        TPlayerItem config = context.opponentData.Duel_weapon_item;
        TWeaponItem weaponConfig = (TWeaponItem)ItemConfigManager.GetItemConfig(config.Slug);
        if(weaponConfig.Effects != null){
            foreach (TItemEffect effect in weaponConfig.Effects){
                Hashtable effect_params = MiniJSON.JsonDecodeFromBinary(effect.Effect_params) as Hashtable;
                // Effects whose params do not decode to a Hashtable are skipped, and the tables
                // keep their earlier values.
                if(effect_params == null) continue;
                if(Convert.ToBoolean(effect_params["isHeadShot"])){
                    shakeEffectHead = (Hashtable)effect_params.Clone();
                    shakeEffectHead.Remove("isHeadShot");
                }else{
                    shakeEffectNonHead = (Hashtable)effect_params.Clone();
                    shakeEffectNonHead.Remove("isHeadShot");
                }
            }
        }
    }

    public override void Begin(){
        DuelContext context = DuelContext.instance;
        // Both HP fields start at Max_hp; only currentHp changes afterwards, through ChangeHp.
        currentHp = Convert.ToSingle(context.myData.Max_hp);
        realHp = currentHp;

        BaseReloadIndicatorManager.ReloadingStyle reloadStyle = BaseReloadIndicatorManager.ReloadingStyle.NORMAL;
        // A speedloader secondary item switches the reload indicator style; the weapon calls
        // OnSpeedLoadExecute through the callback passed below.
        if(context.mySecondaryItem != null && context.mySecondaryItem.Slug == "speedloader"){
            reloadStyle = BaseReloadIndicatorManager.ReloadingStyle.SPEED_LOADER;
        }

        weapon = Weapon.CreateWeapon(
            context.myData,
            reloadStyle,
            new BaseReloadIndicatorManager.SpeedLoadCallback(OnSpeedLoadExecute)
        );
        weapon.InitBulletHUD();
        initShakeEffect(context);
        
        // Loading is asynchronous: item stays null until OnDuelItemLoaded runs.
        ItemUtils.Create(
            context.mySecondaryItem, true,
            new DuelItemLoader.OnDuelItemLoaded(OnDuelItemLoaded) );

        // Any aiming setting above 0 selects gyroscope aiming, and the gyroscope must be enabled
        // before GyroScript can be read.
        enableGyro = UserContext.instance.aimingMethodSetting > 0;
        if(enableGyro){
            Input.gyro.enabled = true;
        }

        if(holsterFault){
            // Samples the aim once so IsReloadAttitude sees current tilt data rather than the
            // defaults.
            UpdateAiming();
            if(!IsReloadAttitude()){
                canReload = true;
            }
        }

        // Runs after the weapon, shake tables and item loading have been set up.
        base.Begin();
    }

    public void OnDuelItemLoaded(GameObject prefab, string slug, string weaponSlug, bool owner){
        GameObject itemPrefab = null;
        // The post-processed prefab is searched for a BaseDuelItem among its children, which is
        // initialised as owned by this player and started.
        itemPrefab = ItemUtils.PostProcessPrefab(prefab, slug, owner);

        DuelContext context = DuelContext.instance;
        item = itemPrefab.GetComponentInChildren<BaseDuelItem>();
        
        if(item != null){
            item.Initialize(context.mySecondaryItem, true);
            item.Begin();
        }else{
            Destroy(item);
            // Without a BaseDuelItem, item stays null and the slug is logged.
            HNDebug.Log("Script reference lost on item prefab for : " + context.mySecondaryItem.Slug + " ! Please Check !");
        }
    }

    /// <summary>
    /// Stops the weapon if one exists and clears any zoom back to the default FOV.
    /// </summary>
    public override void Stop(){
        if(weapon){
            weapon.Stop();
        }
        ResetCamera();
        base.Stop();
    }

    /// <summary>
    /// Ends the weapon and the item if present; unlike Stop, it does not reset the camera.
    /// </summary>
    public override void End(){
        if(weapon){
            weapon.End();
        }
        if(item){
            item.End();
        }
        base.End();
    }

    /// <summary>
    /// Does nothing until Running. While dying nothing is updated. During a flip, aiming, flip,
    /// weapon and zoom update while alive and the tutorial check is skipped. Otherwise they update
    /// while alive and not won.
    /// </summary>
    public void Update(){
        if(!Running)return;
        if(isDying){

        }else if(flipEffectPhase != FLIP_PHASE_OFF){
            if(IsAlive()){
                UpdateAiming();
                UpdateFlipEffect();
                UpdateWeapon();
                UpdateZooming();
            }
            return;
        }else{
            if(IsAlive() && !win){
                UpdateAiming();
                UpdateWeapon();
                UpdateZooming();
            }

            //@tutorial
            if(weapon.crosshair != null && TutorialUtils.CurrentFixedStep == (int)TutorialUtils.TUTORIAL_FIXED_STEPS.AIM_1){
                // During the AIM_1 tutorial step the crosshair turns red over the opponent.
                // GetWeaponRay adds random spread, so with a nonzero spread radius the colour can
                // change between frames near the avatar's edge.
                RaycastHit wRay = GetWeaponRay();
                if(wRay.transform != null && wRay.transform.tag == "AvatarCollider"){
                    weapon.crosshair.ChangeToRedColor();
                    SetAimingPromptWhenHittingOpp();
                }else{
                    weapon.crosshair.ChangeToDefaultColor();
                }
            }
        }
    }

    private void UpdateAiming(){
        // While paused, aim is frozen unless the scene sets moveWhenPaused.
        if(paused && !(DuelManager.duelScene.moveWhenPaused))return;
        if(enableGyro){
            UpdatingAimingWithGyro();
        }else{
            UpdateAimingWithAcce();
        }
    }

    private void UpdateAimingWithAcce(){
        // In the editor the cursor is left to OnDrag. During a flip the horizontal angle is in x,
        // so x is passed to the prompt.
        if(!Application.isEditor)cameraCursor = DetectAccelerometer();
        Vector3 eulerAngles = CursorToRotation(cameraCursor);
        SetAimingPromptState(flipEffectPhase != FLIP_PHASE_OFF ? eulerAngles.x : eulerAngles.y);
        UpdateRotation(eulerAngles.x, eulerAngles.y);
    }

    private void UpdatingAimingWithGyro(){
        Quaternion gyroInitRotation = UserContext.instance.gyroInitRotation;
        // Rotation relative to the calibrated start pose held in UserContext; the unclamped angles
        // are kept for IsReloadAttitude.
        Quaternion gyroRotation = GetComponent<GyroScript>().GetRotation();
        Quaternion relativeRotation = Quaternion.Inverse(gyroInitRotation) * gyroRotation;
        Vector3 temp = relativeRotation.eulerAngles;
        relativeGyroEulerAngles = temp;

        float v_range = DuelManager.duelScene.opponent.lassoMark ? TILT_ANGLE_RANGE_VERTICAL_WHEN_LASSO : TILT_ANGLE_RANGE_VERTICAL;
        // Pitch is clamped to ±40°, or to the narrower lasso range while the opponent is marked;
        // yaw is clamped to ±30°.
        temp.x = Mathf.Clamp(Misc.ConvertAngle(temp.x), -v_range, v_range);
        temp.y = Mathf.Clamp(Misc.ConvertAngle(temp.y), -TILT_ANGLE_RANGE_HORIZONTAL, TILT_ANGLE_RANGE_HORIZONTAL);

        if(flipEffectPhase != FLIP_PHASE_OFF){
            // While flipped, the negated gyro yaw drives the x angle and the pitch drives y, with
            // the flipAxis factors swapped to match.
            cameraEulerAngles = new Vector3(-flipAxis.x * temp.y, flipAxis.y * temp.x, 0f);
        }else{
            cameraEulerAngles = new Vector3(flipAxis.y * temp.x, flipAxis.x * temp.y, 0f);
        }
        // The prompt is updated before UpdateRotation so it can compare the new angle with the
        // transform's angle from the previous frame.
        SetAimingPromptState(flipEffectPhase != FLIP_PHASE_OFF ? cameraEulerAngles.x : cameraEulerAngles.y);
        UpdateRotation(cameraEulerAngles.x, cameraEulerAngles.y);
    }

    /// <summary>
    /// Takes only the x and y quaternion components from the new rotation and keeps the current z
    /// and w components.
    /// </summary>
    private void UpdateRotation(float x, float y){
        Quaternion newRotation = Quaternion.Euler(x, y, 0f);
        transform.rotation = new Quaternion(newRotation.x, newRotation.y, transform.rotation.z, transform.rotation.w);
    }

    private void ResetAimingPromptValues(){
        accHorAngleOffset = 0f;
        // The next check comes 3 s after the reset.
        hideAimingPromptUtilTime = Time.time + AIMING_PROMPT_CHECKING_INTERVAL;
    }

    private void SetAimingPromptState(float newAngle){
        if(!DuelManager.duelScene.gui.aimingPrompt)return;

        // First call: show the prompt and record the starting angle (gyro yaw, or 0 for the
        // accelerometer). The deadline is pushed 3 s further, so the first check comes 6 s after
        // start, e.g. at t = 10 the deadline is 16.
        if(hideAimingPromptUtilTime < 0f){ //Init
            DuelManager.duelScene.gui.aimingPrompt.Show();
            lastHorAngleToShowAimingPrompt = enableGyro ? cameraEulerAngles.y : 0;
            ResetAimingPromptValues();

            hideAimingPromptUtilTime += AIMING_PROMPT_CHECKING_INTERVAL;
            return;
        }

        // This is last frame's angle, because UpdateRotation has not yet applied newAngle, so the
        // difference below is this frame's movement.
        float currentAngle = flipEffectPhase != FLIP_PHASE_OFF ? transform.eulerAngles.x : transform.eulerAngles.y;
        float deltaFromLastHorAngle = Mathf.Abs(Misc.ConvertAngle(newAngle - lastHorAngleToShowAimingPrompt));
        accHorAngleOffset += Mathf.Abs(Misc.ConvertAngle(newAngle - currentAngle));

        // A visible prompt hides once aim is 10° from where it was shown. A hidden prompt is shown
        // again at the deadline only if total movement since the reset stayed under 10°, e.g. 0.5°
        // per frame for 15 frames is 7.5°.
        if(DuelManager.duelScene.gui.aimingPrompt.IsVisible()){
            if(deltaFromLastHorAngle >= AIMING_PROMPT_ANGLE_OFFSET_LIMIT){
                DuelManager.duelScene.gui.aimingPrompt.Hide();
                ResetAimingPromptValues();
            }
        }else{
            if(Time.time >= hideAimingPromptUtilTime){
                if(accHorAngleOffset < AIMING_PROMPT_ANGLE_OFFSET_LIMIT){
                    DuelManager.duelScene.gui.aimingPrompt.Show();
                    lastHorAngleToShowAimingPrompt = newAngle;
                }
                ResetAimingPromptValues();
            }
        }
    }

    private void SetAimingPromptWhenHittingOpp(){ //Always precise
        if(!DuelManager.duelScene.gui.aimingPrompt)return;
        // hideAimingPromptUtilTime − 3 is the time of the last reset (3 s after start at init), so
        // once that moment has passed a hit on the opponent hides the prompt and restarts the
        // countdown.
        if(Time.time >= hideAimingPromptUtilTime - AIMING_PROMPT_CHECKING_INTERVAL){
            DuelManager.duelScene.gui.aimingPrompt.Hide();
            ResetAimingPromptValues();
        }
    }

    private bool IsReloadAttitude()
    {
        if (enableGyro)
        {
            // Gyro: pitching more than 31° past the calibrated pose. Accelerometer: cursor y below
            // the threshold, e.g. −0.5 < −0.467.
            return Misc.ConvertAngle(relativeGyroEulerAngles.x) > RELOAD_ANGLE;
        }
        else
        {
            return cameraCursor.y < reloadAttitude;
        }
    }

    /// <summary>
    /// Moves weapon states from tilt: READY begins a reload (and a speed-loader reload) in the
    /// reload attitude, SHOOTING ends continuous fire when tilted into reload, RELOADING ends the
    /// reload when the tilt returns. The whole step is skipped before the reload tutorial.
    /// </summary>
    private void UpdateWeapon(){
        if(TutorialUtils.IsBeforeReload)return;
        switch(weapon.state){
            case WeaponState.READY:
                bool isReloadAttitude = IsReloadAttitude();
                if(isReloadAttitude && canReload){
                    weapon.ReloadBegin();
                    if (item)
                    {
                        if (item as SpeedLoaderItem)
                        {
                           (item as SpeedLoaderItem).ReloadBegin();
                        }
                    }
                }else if(!isReloadAttitude){
                    canReload = true;
                }
                break;
            case WeaponState.SHOOTING:
                if(IsReloadAttitude() && canReload){
            		WeaponRifle rifle = weapon as WeaponRifle;
                    rifle.ForceToFireEnd();
                }
                break;
            case WeaponState.RELOADING:
                if(!IsReloadAttitude()){
                    weapon.ReloadEnd();
                   if (item)
                    {
                        if (item as SpeedLoaderItem)
                        {
                           (item as SpeedLoaderItem).ReloadEnd();
                        }
                    }
                }
                break;
            default:
                // Other states only arm canReload once the tilt leaves the reload attitude.
                if((!canReload) && (!IsReloadAttitude()))
                {
                    canReload = true;
                }
                break;
        }
    }

    private void UpdateZooming()
    {
        if(zooming)
        {

            zoomElapsedTime += Time.deltaTime;

            // Linear interpolation, e.g. 35 → 20 over 0.5 s gives 27.5 after 0.25 s. A zero
            // duration yields an infinite ratio that Clamp01 turns into 1, so that zoom completes
            // on the first frame.
            zoomNormalizedTime = Mathf.Clamp01(zoomElapsedTime / zoomDuration);
            currentFieldOfView = Mathf.Lerp(fromFieldOfView, toFieldOfView, zoomNormalizedTime);

            SetCamera(currentFieldOfView);

            if (zoomElapsedTime >= zoomDuration)
            {
                zooming = false;
            }
        }
    }

    public void ChangeHp(float val)
    {
        // Keeps HP within [0, Max_hp], e.g. 80 + 50 with Max_hp 100 gives 100.
        currentHp = Mathf.Clamp(currentHp + val, 0f, (float)DuelContext.instance.myData.Max_hp);
    }

    public void OnShot(float damage, PLAYER_PART_COLOR hitPart)
    {
        // Only predicts a lethal hit to pick the glass sound; currentHp is not changed here.
        // Vibration happens in every case.
        if (currentHp - damage <= 0)
        {
            AudioController.PlaySoundClip(glassBreaksSound, gameObject, true);
        }
        else
        {
            ApplyFalseTeethItemIfNeeded(hitPart);
            ApplyArmorItemIfNeeded();

            //Shake On DarleSnipe. (Specially)
            if(DuelContext.instance.opponentData != null &&
               ItemConfigManager.GetWeaponType(DuelContext.instance.opponentData.Duel_weapon_item.Slug) == WEAPON_TYPE.SNIPER){
                
                Hashtable config;
                float damage_rate;
                DuelContext context = DuelContext.instance;
                if(hitPart == PLAYER_PART_COLOR.HEAD){
                    config = shakeEffectHead;
                    damage_rate = damage / ItemConfigManager.GetWeaponHeadShotDamage(context.opponentData.Duel_weapon_item);
                }else{
                    config = shakeEffectNonHead;
                    damage_rate = damage / ItemConfigManager.GetWeaponShootDamage(context.opponentData.Duel_weapon_item);
                }
                StartShakingCamera(config, Math.Min(damage_rate, 1f));

            }else{
                StartShakingCamera(hitPart == PLAYER_PART_COLOR.HEAD? shakeEffectHead : shakeEffectNonHead, 1f);
            }
        }
        HNVibrator.Vibrate();
    }

    private void ApplyFalseTeethItemIfNeeded(PLAYER_PART_COLOR hitPart)
    {
        // Only head hits can trigger false teeth, and only when the item reports it can apply.
        if (hitPart == PLAYER_PART_COLOR.HEAD && item as FalseTeethItem && item.CanApply())
        {
            item.ApplyToPlayer();
        }
    }

    private void ApplyArmorItemIfNeeded()
    {
        // Armor is applied here only in offline play.
        if (Settings.needConnectToServer == false && item != null && item as ArmorItem)
        {
            item.ApplyToPlayer();
        }
    }

    //When a player be hitted ---> shake
    public void StartShakingCamera(Hashtable shakeEffect, float scale){


        // In order to avoid the camera shake when tutorial.
        if(GameObject.FindGameObjectsWithTag("Transition").Length > 0){
            HNDebug.Log("[PlayerController StartShakingCamera] Duel not start yet, still in Holster");
            return;
        }



        // If shakeEffect is null and the debug panel is off, the shaker is started with all four
        // values at zero.
        float duration = 0f;
        float shakeS = 0f;

        float shakeI = 0f;
        float shakeDe = 0f;

        if(Settings.duelDebugPanel == Settings.DuelDebugPanel.Enable){
            shakeI = PlayerController.shakeIntensity;
            shakeS = PlayerController.shakeSpeed;
            duration = PlayerController.shakeDuration;
            shakeDe = PlayerController.shakeDecay;
        }else{
            if(shakeEffect != null)
            {
                // Intensity, duration and decay scale linearly and speed quadratically, e.g. scale
                // 0.5 gives half intensity and a quarter of the speed.
                shakeI = Convert.ToSingle(shakeEffect["intensity"]) * scale;
                shakeS = Convert.ToSingle(shakeEffect["speed"]) * scale * scale; //下降比较陡
                duration = Convert.ToSingle(shakeEffect["duration"]) * scale;
                shakeDe = Convert.ToSingle(shakeEffect["decay"]) * scale;
            }
        }

		PlayerCameraShaker.StartShaking(gameObject, 
                                       shakeI,
                                       duration,
                                       shakeDe,
                                       shakeS);
    }

    public void StopShakingCamera(){
        PlayerCameraShaker.StopShaking(gameObject);
    }

    /// <summary>
    /// Casts one pellet ray through the crosshair point offset by a random point within the spread
    /// circle. It returns a default RaycastHit with a null transform when nothing is hit or the
    /// config or main camera is missing.
    /// </summary>
    private RaycastHit GetWeaponRay(){
        Vector3 shootingPos = weapon.BulletCastPos();

        RaycastHit hit = new RaycastHit();
        if(weapon.weaponConfig != null && Camera.main != null){
            float ratio = Screen.width / standardWidth;

            // 散布半径
            float radius = UnityEngine.Random.Range(0, weapon.weaponConfig.Pellet_spread_radius * ratio);
            float angle = UnityEngine.Random.Range(0, 2 * Mathf.PI);
            // 在圆面中的随机点
            Vector3 shootOffset = new Vector3(radius * Mathf.Sin(angle), radius * Mathf.Cos(angle), 0);

            var ray = Camera.main.ScreenPointToRay(shootingPos + shootOffset);
            // RayCastHit会把Buildings挡住
            var allHit = Physics.RaycastAll(ray);
            // With several hits, the result is the tagged hit (avatar, building, skybox or ground,
            // but not the hair collider) with the smallest world-space z below 400, not the
            // nearest along the ray.
            float minDistance;
            if(allHit.Length > 1){
                // 当多个碰撞排序时，Avatar依然在末尾，因此需要将其逐个排除
                // 至少有2个碰撞：Avatar Skybox
                // 3个碰撞：BuildingCollider Avatar Skybox
                //          BuildingCollider CounterItem(手雷) Avatar Skybox
                // 如有更多碰撞（墙、车、等等），可以提前判断加入
                minDistance = 400f;
                for (int i = allHit.Length - 1; i >= 0; i--)
                {
                    if(allHit[i].transform.tag == "AvatarCollider" ||
                       allHit[i].transform.tag == "Buildings" ||
                       allHit[i].transform.tag == "Skybox" ||
                       allHit[i].transform.tag == "Ground"){

                        // 由于游戏里Hair_M通过target_body建立在g__Head__下
                        // 在Avatar中物理碰撞时，Hair分配到距离相机较近的屏幕空间，导致误判出发点
                        // 由于Hair是Avatar的子物体，因此在此剥离
                        if(allHit[i].transform.name != "g_Hair_M_collider"){

                            // 由于在Editor中同时会对Main Camera和Close Shot Camera产生碰撞
                            // 因此做此处理
                            if(allHit[i].point.z < minDistance){
                                hit = allHit[i];
                                minDistance = hit.point.z;
                            }
                        }
                    }
                }
            }else if(allHit.Length > 0){
                // A single hit is returned whatever its tag.
                hit = allHit[0];
                minDistance = hit.point.z;
            }
        }

        return hit;
    }

    // Reports a weapon config whose shoot interval is impossibly short
    private void DetectHack(){
        // Runs on every shot attempt that passes ReadyToShoot, so a report is sent each time the
        // config is below 0.1 s.
        if(weapon.weaponConfig.Shoot_interval < 0.1f){
            PongMessage message = new PongMessage();
            message.Flag = PING_FLAG.HACK_DETECTED;
            message.Info = "shoot_interval";
            SocketsManager.instance.Send(message);
        }
    }

    private void SendShootMessage(float totalDamage, bool isHeadShot, PLAYER_PART_COLOR hitPart, int clientData){
        // Nothing is sent until the fixed tutorial steps are finished.
        if(TutorialUtils.FixedStepsFinished == false)return;

        ShootMessage message = new ShootMessage();
        message.Hp = totalDamage;
        // A head shot anywhere in the volley forces HEAD, even if the last pellet hit elsewhere.
        if(isHeadShot){
            message.Hit_part_color = PLAYER_PART_COLOR.HEAD;
        }else{
            message.Hit_part_color = (PLAYER_PART_COLOR)hitPart;
        }
        message.Client_data = clientData;
        message.Reload_msg = this.weapon.reloadMessage;
        SocketsManager.instance.Send(message);
        // The pending reload message is sent once and then cleared.
        this.weapon.reloadMessage = null;
    }

    //calculate the clientData, since server need it to check if headshot is hit
    private int CalculateClientData(int hitCount, Vector3 lastShootLocalPos){

        // With no hits the value is just the bullet count. Example: local hit (3.7, 5.2) truncates
        // to x = 3, y = 5, giving (3 << 20) + (5 << 8) = 3147008, and with 4 bullets left the
        // result is 3147012.
        int clientData = 0;

        if(hitCount > 0){
            int x = (int)lastShootLocalPos.x;
            int y = (int)lastShootLocalPos.y;
            // Keeps the sign of x in bit 31 and its low 11 bits in bits 20–30, and the sign of y
            // in bit 19 and its low 11 bits in bits 8–18; the low byte stays clear for the bullet
            // count.
            x = (int)((x&0x80000000)+((x&0x7ff)<<20));
            y = (int)(((y&0x80000000)>>12)+((y&0x7ff)<<8));
            clientData = (int)((x + y) & 0xffffff00);
        }

        // record bullet number in client Data

        return clientData + weapon.currentBulletNumber;
    }

    private float MultiplyDamage(float totalDamage){

        // Near-zero damage becomes 0; without a DuelContext the damage is returned unchanged.
        if(totalDamage < 0.01f) return 0f;
        if(DuelContext.instance == null) return totalDamage;

        // ±5% random spread.
        float damageFloatingRatio = UnityEngine.Random.Range(0.95f, 1.05f);
        float buffFactor = 1.0f;
        if(DuelContext.instance.myData.Buffs != null){
            foreach (TItemEffect effect in DuelContext.instance.myData.Buffs)
            {
                if(effect.Effect_type == ITEM_EFFECT_TYPE.DAMAGE_DOWN){
                    Hashtable params_hash = MiniJSON.JsonDecodeFromBinary(effect.Effect_params) as Hashtable;
                    float factor = Convert.ToSingle(params_hash["factor"]);

                    // DAMAGE_DOWN factors add up as offsets from 1, e.g. 0.8 and 0.9 give 0.7; 50
                    // damage × 1.02 × 0.7 = 35.7.
                    buffFactor += factor - 1.0f;
                }
            }
        }


        return totalDamage * damageFloatingRatio * buffFactor;
    }

    //Used on Opponent (WeaponState.READY, WeaponState.SHOOTING)
    private float ApplyPassiveItemToOpp(float baseDamage, float headDamage, OpponentController opponent){

        // baseDamage is the volley's total and headDamage its head part. False teeth scale the
        // head part by GetRatio, e.g. 70 total, 40 head, ratio 0.5 gives 20 + 30 = 50. Armor, on a
        // successful roll, removes the non-head part.
        if(baseDamage < 0.01f) return 0f;

        // Calculate Damage
        float resultDamage = baseDamage;

        // check if the damage is triggered
        bool triggered = false;
        float nonHeadDamage = baseDamage - headDamage;
        if(opponent.item && opponent.item.CanApply()){
            if(headDamage > 0 && opponent.item as FalseTeethItem) {
                triggered = true;
                float ratio = (opponent.item as FalseTeethItem).GetRatio();
                resultDamage = headDamage * ratio + nonHeadDamage;
                    
            }else{
                if(nonHeadDamage > 0 && opponent.item as ArmorItem) {
                    float possibility = (opponent.item as ArmorItem).GetPossiblity();
                    if(HNRandom.CalculatePassiveItemPossibility(possibility) < possibility){
                        triggered = true;
                        resultDamage = headDamage;
                    }
                }
            }
        }
        // A triggered item is reported to the server and played on the opponent.
        if (triggered){
            ItemBeAppliedMessage m = new ItemBeAppliedMessage();
            m.Item_slug = opponent.item.description.Slug;
            SocketsManager.instance.Send(m);
            opponent.item.ApplyToOpponent();
        }
        
        return resultDamage;
    }

    public void TryToShoot(){
        // A dead or paused player cannot fire; continuous fire is ended.
        if(currentHp <= 0 || paused){
            weapon.isDartle = false;
            weapon.ShootEnd();
            return;
        }

        // A weapon that is not ready only dry-fires, and only for rifles.
        if(!weapon.ReadyToShoot()) {
            // If not ready, do animation, aka Dry shoot
            if(weapon is WeaponRifle){
                weapon.DryShoot();
            }
            weapon.isDartle = false;
            weapon.ShootEnd();
            return;
        }

        DetectHack();
        
        // The interval applies only while bullets remain, e.g. with 0.5 s a tap 0.3 s later is
        // dropped, while an empty weapon dry-fires and still updates the timestamp.
        if(Time.time - latestShootingTimestamp < weapon.weaponConfig.Shoot_interval && weapon.currentBulletNumber > 0){
            return;
        }
        latestShootingTimestamp = Time.time;

        if(weapon.currentBulletNumber <= 0){
            weapon.DryShoot();
            weapon.ShootEnd();
            return;
        }
        
        weapon.Shoot();

        // Emptying the magazine arms reloading right away.
        if(!canReload && weapon.currentBulletNumber <= 0){
            canReload = true;
        }

        OpponentController opponent = DuelManager.duelScene.opponent;
        float total_cruit_damage = 0f;
        float total_damage = 0f;
        int total_hit_part = 0;
        Vector3 lastShootLocalPos = Vector3.zero;
        int hitCount = 0;
        bool isHeadShot = false;
  
        Vector3 hitNormal = Vector3.zero;
        Transform hitTransform = null;
        // Fires Bullets_per_shoot × Pellets_per_bullet rays, each with its own random spread.
        for(int i = 0; i < weapon.weaponConfig.Bullets_per_shoot; i++)
        {
            for(int j = 0; j < weapon.weaponConfig.Pellets_per_bullet; j++)
            {
                var hit = GetWeaponRay();
                if(hit.transform == null){
                    continue;
                }

                if(hit.transform.tag == "AvatarCollider")
                {
                    AddBulletHole(hit, bulletHoleTargetType.AVATAR);
                    // The opponent is looked up per hit, so the volley's total damage goes to the
                    // last opponent hit.
                    opponent = DuelManager.duelScene.GetOpponentForHit(hit);

                    // Concat 点在模型的那个位置
                    hitNormal = hit.normal;
                    hitTransform = hit.transform;
                    // The reported part and local position come from the last avatar hit.
                    total_hit_part = ConvertColliderNameToPartColor(hit.transform.name);
                    // 如果开了头部爆头的debug模式，强制修改hitpart
                    if(Settings.enableTestingTools && DuelTool.enableHeadShot){
                        total_hit_part = (int)PLAYER_PART_COLOR.HEAD;
                    }
                    float cruit_damage = CalculateOppDamageByPart((PLAYER_PART_COLOR)total_hit_part);
                    lastShootLocalPos = opponent.transform.InverseTransformPoint(hit.point);
                    hitCount ++;

                    // Head damage is summed separately for the passive-item step, and total_damage
                    // includes it.
                    if(total_hit_part == (int)PLAYER_PART_COLOR.HEAD){
                        isHeadShot = true;
                        total_cruit_damage += cruit_damage;
                    }
                    total_damage += cruit_damage;
                }
                else if (hit.transform.tag != "Skybox")
                { //既击中不是空也不是天 --> 石头或者屋子
                    HitEnvironment(hit, hit.point);
                }
            }
        }

        int clientData = CalculateClientData(hitCount, lastShootLocalPos);
        // Several avatar hits are reported as part 9969251, which CalculateOppDamageByPart also
        // accepts as a body part.
        if(hitCount > 1){
            total_hit_part = 9969251;
        }

        // Example: two body pellets at 10 and one head pellet at 30 give total 50 with 30 head;
        // after items, MultiplyDamage applies spread and buffs.
        total_cruit_damage = ApplyPassiveItemToOpp(total_damage, total_cruit_damage, opponent);
        total_cruit_damage = MultiplyDamage(total_cruit_damage);
        if(total_cruit_damage > 0f){
            if(weapon.doSpecialShootEffect){
                opponent.PlayHitEffect(weapon.shootEffectIndex, weapon.effectDuration);
            }
            // Hit effects and OnShot run only for positive damage.
            StartCoroutine( opponent.OnShot(total_cruit_damage, lastShootLocalPos, weapon.weaponConfig.Weapon_type ,
                                            (PLAYER_PART_COLOR)total_hit_part, hitNormal, hitTransform) );
        }
        // The sound is told whether the opponent's currentHp is already at or below zero.
        weapon.PlayShootSound(opponent.currentHp <= 0);
        // The message is sent on a miss too, with damage 0.
        SendShootMessage(total_cruit_damage, isHeadShot, (PLAYER_PART_COLOR)total_hit_part, clientData);
        weapon.ShootEnd();
        
        // A damaging shot scales the recoil angle by hitRecoilRatio, while the duration is always
        // scaled by its square root, e.g. 1.44 gives ×1.2.
        if(weapon.hasShootRecoilEffect){
            float ratio = 1.0f;
            if(total_cruit_damage > 0){
                ratio = hitRecoilRatio;
            }
            // The faster the more powerful
            ShootRecoilEffect(ratio * weapon.shootRecoilEffectAngle, Mathf.Sqrt(hitRecoilRatio) * weapon.shootRecoilEffectTime);
        }

        TestHasEverShot();

    }

    /// <summary>
    /// Ground hits always get dust and a hole. Building hits get a hole plus either the building's
    /// special effect or dust. Other non-avatar, non-skybox tags get nothing.
    /// </summary>
    private void HitEnvironment(RaycastHit hit, Vector3 hitPos){
        if(hit.transform.tag == "Ground"){

            StartCoroutine("ShowDustEffect", hit);
            AddBulletHole(hit, bulletHoleTargetType.GROUND);
            
        }else if(hit.transform.tag == "Buildings"){
            AddBulletHole(hit, bulletHoleTargetType.BUILDINGS);
            var efx = hit.transform.GetComponent<EnvironmentSpecialHitEffect>();
            if(efx != null){
                efx.EffectStart(hit);
            }else{
                StartCoroutine("ShowDustEffect", hit);
            }
        }
    }

    /// <summary>
    /// Detaches a pooled hole and resets its rotation and scale before placing it, points its
    /// forward along the surface normal, and parents it to the hit object so it follows that
    /// object.
    /// </summary>
    private void AddBulletHole(RaycastHit hit, bulletHoleTargetType type){
        GameObject pref = bulletHolePool.Spawn();
        pref.transform.parent = null;
        pref.transform.rotation = Quaternion.identity;
        pref.transform.localScale = bulletHoleInitScale;
        pref.transform.position = hit.point;
        pref.transform.forward = hit.normal;
        pref.transform.parent = hit.transform;
        BulletHoleAutoDestructor autoDestructor = pref.GetComponent<BulletHoleAutoDestructor>();
        autoDestructor.pool = bulletHolePool;

        switch(type){
            case bulletHoleTargetType.AVATAR:
                autoDestructor.life = 2f;
                break;
            case bulletHoleTargetType.GROUND:
                // Ground holes lie flat, sit 0.1 above the surface, grow ×1.5 beyond z = 10 and
                // stretch ×2.6 in y, e.g. unit scale far away gives (1.5, 3.9, 1.5).
                pref.transform.eulerAngles = new Vector3(270f, pref.transform.eulerAngles.y, pref.transform.eulerAngles.z);
                pref.transform.position += Vector3.up * 0.1f;
                if(pref.transform.position.z > distanceCutoff) pref.transform.localScale *= scaleAmplifier;
                pref.transform.localScale = new Vector3(pref.transform.localScale.x, pref.transform.localScale.y * 2.6f, pref.transform.localScale.z);

                autoDestructor.life = 3f;
                break;
            case bulletHoleTargetType.SKYBOX:
                pref.transform.position -= Vector3.forward * 2;
                pref.transform.localScale *= skyScaleAmplifier;

                autoDestructor.life = 1f;
                break;
            case bulletHoleTargetType.BUILDINGS:
                autoDestructor.life = 3f;
                pref.transform.localScale *= (scaleAmplifier * scaleAmplifier);
                break;
            default:
                break;
        }

        // Starts the destructor's lifetime countdown.
        autoDestructor.Begine();
    }

    private void ShowTutorialMaskForDynamite(){
        if(item && item.CanApply()){
            // Shows the tutorial mask around the item and starts the item's scaling; runs only if
            // the item can be applied.
            TutorialMask.Instance.Show(item.gameObject, CameraRef, TutorialMask.PIVOT.TOP, 210, 400, false);
            item.StartScaling();
        }
    }

    public void StartLassoEffect(float time, AudioClip swingSound, AudioClip fallSound, float descriptionTime){
        // Loops = clip speed × time / LassoItem.speedFactor / clip length, rounded by
        // Convert.ToInt32 to the nearest integer, ties to even; e.g. 1.6 × 5 / 2 / 1 = 4.
        flipTimes = Convert.ToInt32(animation["FlipEffect"].speed * time / LassoItem.speedFactor / animation["FlipEffect"].length);
        flipEffectPhase = FLIP_PHASE_TURN_OVER;
        lassoSwingSound = swingSound;
        lassoFallSound = fallSound;
        AudioController.PlaySoundClip(lassoSwingSound, gameObject, true);
        // The fall and turn-back start after descriptionTime regardless of the loop count.
        Invoke("StopFlipEffect", descriptionTime);
    }
    public void ForceToStopLassoEffect(){
        // Ends at once without the turn-back roll and restores the start rotation.
        animation.Stop();
        flipEffectPhase = FLIP_PHASE_OFF;
        transformRef.eulerAngles = cameraOriginalRotation;
    }

    public void TryToStopDustEffect(){
        // Stopping by name cancels every pending ShowDustEffect started by name on this component.
        StopCoroutine("ShowDustEffect");
    }

    /**
     * from和to是指fieldOfView；
     * duration是从初始状态到目标状态需要的时间，以秒为单位
     * */
    public void Zoom(float from, float to, float duration)
    {
        currentFieldOfView = from;
        fromFieldOfView = from;
        // Only the main camera's FOV is set here; closeShotCamera and the crosshair update on the
        // next UpdateZooming call.
        camera.fieldOfView = currentFieldOfView;
        toFieldOfView = to;
        zoomDuration = duration;
        zoomElapsedTime = 0.0f;
        zooming = true;
    }

    #region Win And Lose

    public IEnumerator OnWin(){
        // Setting win stops the normal-path updates in Update. The flip path does not check win,
        // so the turn-back started by StopFlipEffect still plays.
        win = true;
        StopShakingCamera();
        if(item as LassoItem){
            (item as LassoItem).StopLassoOnOpponentKilled();
        }
        if(flipEffectPhase != FLIP_PHASE_OFF){
            interruptLasso = true;
            CancelInvoke("StopFlipEffect");
            StopFlipEffect();
        }

        // Hides the close-shot camera and the GUI objects by name before the camera moves.
        closeShotCamera.enabled = false;
        GameObject.Find("GUICamera(Clone)").SetActive(false);
        GameObject.Find("OppoHpBar(Clone)").SetActive(false);

        //---------------turn to face to opponent-------------

        yield return StartCoroutine(LookAtTargetCo());
        
        // The camera move is started but not awaited.
        StartCoroutine(MoveCameraCo());
        
        yield return null;
    }

    /**
     * look at the target
     * */
    private IEnumerator LookAtTargetCo(){
        Transform target = DuelManager.duelScene.opponent.transform;
        while (true)
        {
            // Turns by at most lookAtSpeed radians per second (0.5 by default) until the facing is
            // within 0.01 of the target, then waits two more frames.
            var targetDir = target.position - transform.position;
            var step = lookAtSpeed * Time.deltaTime;
            var newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0f);
            transform.rotation = Quaternion.LookRotation(newDir);

            var offset = targetDir.normalized - transform.forward;

            if(offset.magnitude < 0.01f){
                break;
            }
            yield return null;
        }
        yield return null;
        yield return null;
    }

    /// <summary>
    /// Rotation speed in radians per second for LookAtTargetCo.
    /// </summary>
    public float lookAtSpeed = 0.5f;
    //first move
    public float distance = 3.2f;
    /// <summary>
    /// First move target: from the opponent, back 3.2 along forward, up 6.4 and right −0.38, while
    /// the pitch grows by movingAngle over movingCameraTime.
    /// </summary>
    public float height = 6.4f;
    public float offset = -0.38f;
    public float movingAngle = 0.6f;
    public float movingCameraTime = 0.5f;

    //pause time
    public float interval = 1.3f;

    //final state
    public float finalDistance = 3.8f;
    /// <summary>
    /// Final target, measured from the camera's axes after the first move and the pause.
    /// </summary>
    public float finalHeight = 8.6f;
    public float finalOffset = -0.75f;
    public float finalMovingAngle = 45.06f;
    public float finalMovingCameraTime = 0.6f;
    /// <summary>
    /// Maps normalized time to the fraction of movement and pitch applied.
    /// </summary>
    public AnimationCurve cameraMoveCurve;

    //move the camera from the current state to the final
    private IEnumerator MoveCameraCo()
    {
        Transform target = DuelManager.duelScene.opponent.transform;

        // Built from the camera's axes as they are after LookAtTargetCo.
        var dest = target.position - distance * transform.forward 
                    + transform.up * height
                    + transform.right * offset;
        var deltaValue = dest - transform.position;
        
        Vector3 originalPos = transform.position;
        float originalXAngle = transform.eulerAngles.x;
        float elapsedTime = 0;
        while (elapsedTime < movingCameraTime )
        {
            
            float t = cameraMoveCurve.Evaluate(elapsedTime / movingCameraTime);
            transform.position =  originalPos +  deltaValue * t;
            transform.eulerAngles = new Vector3(originalXAngle + movingAngle * t, transform.eulerAngles.y, transform.eulerAngles.z);
            // Wait a frame and get on with the next iteration. 
            yield return null;

            // Add the time since Update was last called to the elapsedTime 
            elapsedTime += Time.deltaTime;
        }
        yield return new WaitForSeconds(interval);

        //second move
        originalPos = transform.position;
        originalXAngle = transform.eulerAngles.x;
        // TransformDirection of (offset, height, −distance) equals right × offset + up × height −
        // forward × distance, using the axes after the first move's pitch.
        dest = target.position + transform.TransformDirection(new Vector3(finalOffset, finalHeight, -finalDistance));
        deltaValue = dest - transform.position;
        elapsedTime = 0;
        while (elapsedTime < finalMovingCameraTime)
        {

            float t = cameraMoveCurve.Evaluate(elapsedTime / finalMovingCameraTime);
            transform.position = originalPos + deltaValue * t;
            transform.eulerAngles = new Vector3(originalXAngle + finalMovingAngle * t, transform.eulerAngles.y, transform.eulerAngles.z);
            // Wait a frame and get on with the next iteration. 
            yield return null;

            // Add the time since Update was last called to the elapsedTime 
            elapsedTime += Time.deltaTime;
        }


    }

    public float OnDie(){
        // Stops the shake, weapon and item, resets zoom, plays Die and returns its length so the
        // caller can wait.
        StopShakingCamera();
        weapon.End();
        if(item != null)
            item.End();
            
        ResetCamera();
        if(animationRef){
            animationRef.Play("Die");
        }else{
            animation.Play("Die");
        }

        // From here Update skips everything.
        isDying = true;
        return animationRef["Die"].length;
    }

    #endregion

    /**
     * Called each time the FlipEffect animation has terminated one loop.
     * */
    public void OnFlipTerminated(){
        // After OnWin, the next loop end cuts the flip and starts the turn-back.
        if (interruptLasso)
        {
            animation.Stop("FlipEffect");
            flipEffectPhase = FLIP_PHASE_TURN_BACK;
            return;
        }
        if(animation.IsPlaying("FlipEffect")){
            flipCounter++;
            // Counts finished loops and plays the swing sound between loops, but not at the loop
            // equal to flipTimes.
            if(flipCounter != flipTimes){
                AudioController.PlaySoundClip(lassoSwingSound, gameObject, true);
            }
        }
    }
    private void StopFlipEffect(){
        // Resets the loop count and starts the roll back with the fall sound.
        animation.Stop("FlipEffect");
        flipCounter = 0;
        flipEffectPhase = FLIP_PHASE_TURN_BACK;
        AudioController.PlaySoundClip(lassoFallSound, gameObject, true);
    }

    public void OnDieAnimationTerminated(){

    }
    
    /// <summary>
    /// Set by OnWin; OnFlipTerminated then ends the flip at the next loop end.
    /// </summary>
    private bool interruptLasso = false;

    public void OnFingerDown(Vector2 fingerPos){
        // Touches on the switch button, or while the opponent is dead, never trigger the weapon.
        if(SwitchButtonIsAt(fingerPos)){
            return;
        }

        if(!DuelManager.duelScene.opponent.IsAlive()) return;

        // Triggers unless the touch is on an active item; a passive item's area still fires.
        // During SHOOTING the trigger also turns on continuous fire.
        if(!ItemIsAt(fingerPos) || PassiveItemIsAt(fingerPos)){
            if(weapon.state == WeaponState.SHOOTING){
                weapon.isDartle = true;
                weapon.Trigger();
            }else if(weapon.state != WeaponState.RELOADING) {
                weapon.Trigger();
            }

        }
    }

    public void OnFingerUp(Vector2 fingerPos){
        if(SwitchButtonIsAt(fingerPos)){
            return;
        }

        if(!DuelManager.duelScene.opponent.IsAlive()) return;

        // In tutorial mode, there is one more tap on item.
        if(ItemIsAt(fingerPos) && item.CanApply() && !item.description.Passive){
            item.ApplyToOpponent();

            // In the Wildcat tutorial, using the item undoes the pause and mask set up by
            // TestHasEverShot and logs the click.
            if(TutorialUtils.IsWildcat){
                item.StopScaling();
                TutorialMask.Instance.Hide();
                DuelManager.duelScene.Resume();

                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.WILDCAT,
                                               LogSystem.TUTORIAL_SUBSTAGE.DYNAMITE,
                                               LogSystem.TUTORIAL_ACTION.CLICK,
                                               LogSystem.TUTORIAL_CLICK_TYPE.DYNAMITE_ITEM);
            }

        }else if(weapon.state != WeaponState.RELOADING){
            TryToShoot();
        }
    }

    public void OnDrag(Vector2 delta)
    {
        // 0.005 cursor units per pixel, e.g. a 200-pixel drag gives 1.0, which CursorToRotation
        // turns into 75° of yaw clamped to 30°.
        cameraCursor += delta * 0.005f;
    }

    public bool IsAlive()
    {
        return currentHp > 0f;
    }

    private void UpdateFlipEffect()
    {
        switch(flipEffectPhase){
            case FLIP_PHASE_TURN_OVER:
                UpdateTurnOver(true);
                break;
            case FLIP_PHASE_TURN_BACK:
                UpdateTurnOver(false);
                break;
        }
    }

    private void UpdateTurnOver(bool dir){
        // Rolls at 540°/s, capped at what remains of 180°, e.g. 9° per frame at 60 fps completes
        // the turn in 20 frames.
        float step = Mathf.Min(Time.deltaTime * 540, 180 - angleCounter);
        angleCounter += step;
        int direction = dir ? 1 : -1;
        transform.Rotate(Vector3.forward, step * direction); 
        if(angleCounter >= 180){
            angleCounter = 0;
            flipEffectPhase++;

            // Finishing the turn-over starts the FlipEffect loops; finishing the turn-back ends
            // the flip.
            if(dir){
                animation.Play("FlipEffect");
                flipEffectPhase = FLIP_PHASE_FLIPPING;
            }else{
                flipEffectPhase = FLIP_PHASE_OFF;
            }
        }
    }

    /**
     * Light Low Filter : accelerate the speed of convergence
     * */
    private float LowFassFilter(float factor, float v, float prevV, float filterintevaltime){
        float f_result;
        // At 30 fps or slower, f = 1 and d = factor; at 60 fps or faster, f = 2 and d = 0.05131.
        // Since (1 − 0.05131)² ≈ 0.9 = 1 − 0.1, two 60 fps steps keep about as much of the old
        // value as one 30 fps step.
        float f = Mathf.Clamp(0.0333333f / filterintevaltime, 1, 2); // 产生作用的原因在低频的时候，输入值较小，通过此类滤波值保持相应的平滑性
        float d = factor * (2f - f) + 0.05131f * (f - 1f);
        f_result = v * d + (1 - d) * prevV; // The lower the factor, the closer the reaction in the next frame will be to the current one. -- sounds like > the slower the convergence
        return f_result;
    }

    /**
     * screen x y z
     * */
    private Vector2 DetectAccelerometer(){
        float x, y, z;
        if(preAcceleration == Vector3.zero){
            preAcceleration = Input.acceleration;
            x = Input.acceleration.x;
            y = Input.acceleration.y;
            z = Input.acceleration.z;
        }else{
            x = LowFassFilter(LOW_PASS_FILTER_FACTOR_X, Input.acceleration.x, preAcceleration.x, Time.deltaTime);
            y = LowFassFilter(LOW_PASS_FILTER_FACTOR_Y, Input.acceleration.y, preAcceleration.y, Time.deltaTime);
            z = LowFassFilter(LOW_PASS_FILTER_FACTOR_Z, Input.acceleration.z, preAcceleration.z, Time.deltaTime);
        }
        preAcceleration.x = x;
        preAcceleration.y = y;
        preAcceleration.z = z;
        // x is negated; y is the negated projection of (y, z) on the balanced axis. At rest (0,
        // −0.707, −0.707) gives y = 0, while (0, −1, 0) gives y = 0.707; reload needs the
        // projection above 0.467.
        Vector2 result = new Vector2(-x, -Vector2.Dot(balancedVectorNorm, new Vector2(y, z)));
        return result;
    }

    private Vector3 CursorToRotation(Vector2 cursor){
        // Flipped: x comes from the horizontal cursor and y from the negated vertical cursor, each
        // clamped.
        if(flipEffectPhase != FLIP_PHASE_OFF){
            float vertical = -Mathf.Clamp(cursor.y * TILT_ANGLE_VERTICAL, -TILT_ANGLE_RANGE_VERTICAL, TILT_ANGLE_RANGE_VERTICAL);
            float horizontal = Mathf.Clamp(cursor.x * TILT_ANGLE_HORIZONTAL, -TILT_ANGLE_RANGE_HORIZONTAL, TILT_ANGLE_RANGE_HORIZONTAL);
            return new Vector3(flipAxis.x * (2 - horizontal), flipAxis.y * vertical, 0);
        }else{
            // 正常射击状态
            float ver_range = DuelManager.duelScene.opponent.lassoMark ? TILT_ANGLE_RANGE_VERTICAL_WHEN_LASSO : TILT_ANGLE_RANGE_VERTICAL;
            // Normal: x = flipAxis.y × (2 − clamp(cursor.y × 30)) and y = flipAxis.x ×
            // clamp(cursor.x × 75, ±30), e.g. cursor (0.2, 0.5) gives x = −13°, y = 15°.
            float horizontal = Mathf.Clamp(cursor.y * TILT_ANGLE_VERTICAL, -TILT_ANGLE_RANGE_VERTICAL, ver_range);
            float vertical = Mathf.Clamp(cursor.x * TILT_ANGLE_HORIZONTAL, -TILT_ANGLE_RANGE_HORIZONTAL, TILT_ANGLE_RANGE_HORIZONTAL);
            return new Vector3(flipAxis.y * (2 - horizontal), flipAxis.x * vertical, 0);
        }
    }

    private float CalculateOppDamageByPart(PLAYER_PART_COLOR hitPart){
        // Damage is split per pellet, e.g. 40 body damage over 4 pellets gives 10 each; colours
        // not in the list give 0.
        if(hitPart == PLAYER_PART_COLOR.HEAD){
            return (float)weapon.damage_head_shoot / (float)weapon.weaponConfig.Pellets_per_bullet;
        }
        int partColor = (int)hitPart;
        if(partColor == 9969251 ||
           partColor == 3159438 ||
           partColor == 9422654 ||
           partColor == 4105695 ||
           partColor == 15831589 ||
           partColor == 1993017 ||
           partColor == 14951819 ||
           partColor == 14952619 ||
           partColor == 15020333){

            return (float)weapon.damage_shoot / (float)weapon.weaponConfig.Pellets_per_bullet;
        }
        return 0f;
    }

    /**
     * hit.name -> int
     * */
    private int ConvertColliderNameToPartColor(string hitName){
        int total_hit_part = 0;
        // Removes every "_M", so the "_M" and plain collider names map alike; names not listed
        // give 0.
        hitName = hitName.Replace("_M", string.Empty);
        switch(hitName){
            case "g_Head_collider":
            case "g_Hair_collider":
            case "g_Neck_collider":
            total_hit_part = (int)PLAYER_PART_COLOR.HEAD;
            break;

            case "g_Waist_collider":
            case "g_Root_collider":
            total_hit_part = 15020333;
            break;

            case "g_Chest_collider":
            total_hit_part = 14952619;
            break;

            case "g_Scapula_L_collider":
            case "g_Elbow_L_collider":
            case "g_Shoulder_L_collider":
            total_hit_part = 3159438;
            break;

            case "g_Scapula_R_collider":
            case "g_Elbow_R_collider":
            case "g_Shoulder_R_collider":
            total_hit_part = 9422654;
            break;

            case "g_Hip_L_collider":
            case "g_Knee_L_collider":
            case "g_Ankle_L_collider":
            total_hit_part = 4105695;
            break;

            case "g_Hip_R_collider":
            case "g_Knee_R_collider":
            case "g_Ankle_R_collider":
            total_hit_part = 15831589;
            break;

            default:
            break;
        }
        return total_hit_part;
    }

    private bool ItemIsAt(Vector2 position){
        if(item == null) return false;

        // A touch in the item corner counts even when the item is passive.
        return itemRect.Contains(position);
    }

    private bool PassiveItemIsAt(Vector2 position){
        if(item == null) return false;

        if(item.description.Passive){
            return itemRect.Contains(position);
        }else{
            return false;
        }
    }

    private bool ItemIsExactlyAt(Vector2 position){
        if(item == null) return false;
        // Casts from the main camera through the touch point and checks whether the first hit is
        // tagged Item.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(position.x, position.y, 0));
        RaycastHit hit = new RaycastHit();
        return Physics.Raycast(ray, out hit) && hit.transform.tag == "Item";
    }

    private IEnumerator ShowDustEffect(RaycastHit hit){
        // Low-end devices get no dust.
        if(AppController.is_low_end_Device){
            yield break;
        }
        float distance = (hit.point - transformRef.position).magnitude;
        // The delay approximates bullet travel time, e.g. 160 units gives 0.1 + 0.1 = 0.2 s.
        float waitTime = distance / BULLET_SPEED + DUST_EFFECT_DELAY_BASE;
        yield return new WaitForSeconds(waitTime);
        Instantiate(DuelManager.duelScene.dustEffectPrefab, hit.point, Quaternion.LookRotation(hit.normal));
    }

    private bool SwitchButtonIsAt(Vector2 position){
        // Flips to a top-left origin; Vector2 is a value type, so the caller's position is
        // unchanged.
        position.y = Screen.height - position.y;
        bool inSwitchBtn = switchBtnRect.Contains(position);
        return inSwitchBtn;
    }

    private void ResetCamera(){
        // Cancels any zoom before restoring the default FOV.
        zooming = false;
        zoomElapsedTime = 0f;
        SetCamera(defaultVerticalFOV);
    }
    
    public void SetCamera(float FOV){
        // Both cameras get the FOV. The crosshair is placed at the screen projection of the
        // viewport center on the near plane, shifted up by the hand offset returned for the main
        // camera.
        float handOffset = Misc.StandarizeCameraWithConstantHorFOV(camera, FOV);
        Misc.StandarizeCameraWithConstantHorFOV(closeShotCamera, FOV);

        Vector3 standBase = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, camera.nearClipPlane));
        DuelManager.duelScene.crosshairCenterPos = camera.WorldToScreenPoint(new Vector3(standBase.x, standBase.y + handOffset, standBase.z));

        currentFieldOfView = FOV;
    }

    public void SetWeaponSilent(bool silent){
        weapon.silent = silent;
    }

    public void Pause(){
        // Repeated calls are ignored. Outside the reload tutorial, pausing lowers the threshold to
        // −1.5.
        if(paused) return;
        paused = true;
        SetWeaponSilent(true);
        // set attitude to nornal position
        if(TutorialUtils.IsBeforeReload) return;
        float feelNoChange = 0f;
        reloadAttitude = (feelNoChange - BALANCED_ANGLE) / 30f;
    }

    public void Resume(){
        // Restores the ≈ −0.467 reload threshold unless still before the reload tutorial.
        if(!paused) return;
        paused = false;
        SetWeaponSilent(false);
        if(TutorialUtils.IsBeforeReload) return;
        reloadAttitude = (RELOAD_ANGLE - BALANCED_ANGLE) / 30f;
    }

    void OnSpeedLoadExecute(){
        // Only a revolver combined with a speed-loader item runs the speed reload.
        if(weapon!=null && weapon as WeaponRevolver && item && item as SpeedLoaderItem){
            (item as SpeedLoaderItem).SpeedReloadExecute();
        }
    }

    //---------------------------recoil----------------------------
    private void ShootRecoilEffect(float angle, float time){
        StartCoroutine(TweenFOV(angle, time));
    }
    public AnimationCurve recoilCurve;
    private IEnumerator TweenFOV(float angle, float time){
        // The base is the FOV at the start, e.g. 35 + 3 × curve peak 1 gives 38, and the end
        // restores 35.
        float defaultVerticalFOV = currentFieldOfView;
        float elapsedTime = 0;
        while(elapsedTime < time){
            SetCamera(defaultVerticalFOV + angle * recoilCurve.Evaluate(elapsedTime / time));
            yield return null;
            elapsedTime += Time.deltaTime;
        }
        SetCamera(defaultVerticalFOV);
    }

    private void TestHasEverShot(){
        // Runs once, on the first successful shot: in the Wildcat tutorial with an applicable
        // item, it pauses the scene and shows the item mask after 1 s.
        if(!hasEverShot){
            hasEverShot = true;
            if(TutorialUtils.IsWildcat && item && item.CanApply()){

                Invoke("ShowTutorialMaskForDynamite", 1f); // 代码控制在丢出炸药前显示蒙版
                DuelManager.duelScene.Pause(); // 代码控制丢出炸药前无法进行其他输入动作
            }
        }
    }
}
