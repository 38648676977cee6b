/*
 * Drives a saloon mission board view. LoadData reads a Hashtable and shows one of three states: no
 * mission, with everything hidden; a mission not yet started, with a countdown to its activation
 * time; or an active mission, with boss name, hint and progress slider, plus a boss image and text
 * for kill-boss missions. The state methods toggle the post labels that ChangePost last bound from
 * the active post, along with the waiting and common parts that Awake binds from this object's
 * children. The countdown keeps the activation time in a field and refreshes it from a coroutine.
 * Mission data comes from a SaloonMissionBoard component on the same object.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class SaloonMissionBoardController : HNViewController
{
    /// <summary>
    /// Hex channel values divided by 255, e.g. 0x5B / 255 ≈ 0.357.
    /// </summary>
    protected static readonly Color DEFAULT_COLOR = new Color(0x5B / 255.0f, 0x2E / 255.0f, 0, 1);
    /// <summary>
    /// All three channels are 0x82 / 255 ≈ 0.51, so this is a mid grey.
    /// </summary>
    protected static readonly Color COMPLETED_COLOR = new Color(0x82 / 255.0f, 0x82 / 255.0f, 0x82 / 255.0f, 1);

    /// <summary>
    /// The post currently in use. ChangePost points it at normalPost or goodiePost and binds the
    /// post labels from its children.
    /// </summary>
    [SerializeField]
    protected Transform post;
    [SerializeField]
    protected Transform normalPost;
    [SerializeField]
    protected Transform goodiePost;

    [SerializeField]
    protected UILabel hintText;
    [SerializeField]
    protected UILabel labelMission;
    [SerializeField]
    protected UILabel bossName;

    [SerializeField]
    protected UISprite spritePaperBackground;
    [SerializeField]
    protected BossImageLoader bossImage;

    [SerializeField]
    protected UITexture bossTexture;

    [SerializeField]
    protected UILabel time;
    [SerializeField]
    protected UILabel nextMissionText;

    [SerializeField]
    protected UISprite waitingPaperBackground;
    [SerializeField]
    protected UISprite hurryBackground;

    [SerializeField]
    protected UISprite spriteUnKnowBossFace;
    [SerializeField]
    protected UILabel hurryLabel;

    [SerializeField]
    protected UILabel progressBoss;
    [SerializeField]
    protected UISlider progress;

    [SerializeField]
    protected UISprite spriteInfoIcon;
    [SerializeField]
    protected UISprite spriteNormalPostBackground;

    /// <summary>
    /// The server activation value from the last not-yet-started load, kept so each UpdateTimer
    /// tick can recompute the remaining time.
    /// </summary>
    protected double activationTime;

    /// <summary>
    /// The coroutine is started and stopped by this name, so StopCoroutine(string) can find the run
    /// that StartCoroutine(string) began.
    /// </summary>
    protected static readonly string UPDATE_TIMER_FUNCTION = "UpdateTimer";

    /// <summary>
    /// Looks up each part by child name and replaces any inspector value. A missing child makes
    /// Find return null, and the chained GetComponent then throws.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        spriteInfoIcon = transform.Find("SpriteInfoIcon").GetComponent<UISprite>();
        spriteUnKnowBossFace = transform.Find("SpriteUnknownBossFace").GetComponent<UISprite>();
        waitingPaperBackground = transform.Find("WaitingSpritePaperBg").GetComponent<UISprite>(); 
        time = transform.Find("LabelTime").GetComponent<UILabel>();
        nextMissionText = transform.Find("LabelNextMission").GetComponent<UILabel>();

        hurryBackground = transform.Find("HurryBackground").GetComponent<UISprite>();
        hurryLabel = transform.Find("HurryLabel").GetComponent<UILabel>();
        bossTexture = transform.Find("TextureBossImage").GetComponent<UITexture>();
    }

    /// <summary>
    /// Passes through to the SaloonMissionBoard on the same GameObject. There is no null check, so
    /// the board component must be present.
    /// </summary>
    public int GetMissionSlot()
    {
        SaloonMissionBoard smb = GetComponent<SaloonMissionBoard>();
        return smb.GetMissionSlot();
    }

    public Mission GetMission()
    {
        SaloonMissionBoard smb = GetComponent<SaloonMissionBoard>();
        return smb.GetMission();
    }

	/// <summary>
	/// Switches the active post and rebinds the post labels from its children. Other mission types
	/// keep the previous post.
	/// </summary>
	public virtual void ChangePost(MISSION_TYPE missionType){
        if(missionType == MISSION_TYPE.NormalMission)
        {
            post = normalPost;
            goodiePost.gameObject.SetActive(false);
            normalPost.gameObject.SetActive(true);
        }
        else if(missionType == MISSION_TYPE.GoodieMission)
        {
            post = goodiePost;
            goodiePost.gameObject.SetActive(true);
            normalPost.gameObject.SetActive(false);
            // Only the goodie post sets this background; SetPostUIState checks it for null.
            spritePaperBackground = post.Find("SpritePaperBg").GetComponent<UISprite>();
        }

        // For a type other than the two handled, these lookups run against whatever post was
        // already set.
        hintText = post.Find("LabelHintText").GetComponent<UILabel>();

        bossName = post.Find("LabelName").GetComponent<UILabel>();

        progressBoss = post.Find("ProgressBoss").GetComponent<UILabel>();

        progress = post.Find("Progress").GetComponent<UISlider>();

        spriteNormalPostBackground = post.Find("SpriteNormalPostBackground").GetComponent<UISprite>();

        labelMission = post.Find("LabelMission").GetComponent<UILabel>();
    }

    /// <summary>
    /// Waiting parts are the countdown label, the next mission text and the hurry background and
    /// label.
    /// </summary>
    private void SetWaitingUIState(bool flag)
    {
        time.gameObject.SetActive(flag);
        nextMissionText.gameObject.SetActive(flag);
        hurryBackground.gameObject.SetActive(flag);
        hurryLabel.gameObject.SetActive(flag);
    }

    /// <summary>
    /// Base state before any LoadData branch: post and common parts shown, waiting and boss image
    /// hidden.
    /// </summary>
    protected virtual void ResetLabelState()
    {
        SetPostUIState(true);
        SetWaitingUIState(false);
        SetCommonUIState(true);
        SetBossImageUIState(false);
    }

    private void SetCommonUIState(bool flag)
    {
        spriteInfoIcon.gameObject.SetActive(flag);
        spriteUnKnowBossFace.gameObject.SetActive(flag);
    }

    protected void SetBossImageUIState(bool flag)
    {
        bossTexture.gameObject.SetActive(flag);
        progressBoss.gameObject.SetActive(flag);
    }

    private void SetPostUIState(bool flag)
    {
        bossName.gameObject.SetActive(flag);
        hintText.gameObject.SetActive(flag);
        progress.gameObject.SetActive(flag);
        labelMission.gameObject.SetActive(flag);
        if(spritePaperBackground)
        {
            spritePaperBackground.gameObject.SetActive(flag);
        }
        spriteNormalPostBackground.gameObject.SetActive(flag);
    }

    /// <summary>
    /// Branch order matches PrepareBasicData: no mission, then not started, then active.
    /// </summary>
    public override void LoadData(Hashtable data)
    {
        // Every branch starts from the same base state and overrides only what it needs, so
        // nothing carries over from the previous load.
        ResetLabelState();
        if(data.Contains("noMission"))
        {
            UpdateNoMission(data);
            return;
        }

        // An activationTime key means the mission has not started yet and gets the countdown view.
        if(data.Contains("activationTime"))
        {
            UpdateIncoming(data);
            return;
        }

        UpdateHint(data);
        UpdateProgress(data);
        // A progressBoss key marks a kill-boss mission, which replaces part of the normal view set
        // just above.
        if (data.Contains("progressBoss"))
        {
            UpdateBoss(data);
        }
    }

    protected void UpdateNoMission(Hashtable data)
    {
        SetPostUIState(false);
        SetCommonUIState(false);
        SetBossImageUIState(false);
        SetWaitingUIState(false);
    }

    protected virtual void UpdateIncoming(Hashtable data)
    {
        SetPostUIState(false);
        SetCommonUIState(false);
        SetBossImageUIState(false);
        SetWaitingUIState(true);

        this.activationTime = Convert.ToDouble(data["activationTime"]);
        TimeSpan deltaTime = ServerTimeToLocalDelta(activationTime);
        // Sets the first value at once, so the label is filled even when the coroutine below is
        // not started.
        HNLocalizationUtils.SetUILabelText(time, FormatDeltaTime(deltaTime));
        
        // Unity cannot start a coroutine on an inactive object, so the label then keeps this
        // static value. Stopping first keeps two timers from running after repeated loads.
        if(gameObject.activeSelf)
        {
            StopCoroutine(UPDATE_TIMER_FUNCTION);
            StartCoroutine(UPDATE_TIMER_FUNCTION);
        }
    }

    /// <summary>
    /// Kill-boss view replaces the slider, unknown face and hint with the boss image and its text.
    /// </summary>
    protected void UpdateBoss(Hashtable data)
    {
        SetBossImageUIState(true);
        UpdateBossImage(data);
        HNLocalizationUtils.SetUILabelText(progressBoss, data["progressBoss"].ToString());
        progress.gameObject.SetActive(false);
        spriteUnKnowBossFace.gameObject.SetActive(false);
        hintText.gameObject.SetActive(false);
    }

    protected void UpdateBossImage(Hashtable data)
    {
        // The loader is created lazily on the TextureBossImage child the first time a boss image
        // is needed.
        if(bossImage == null)
        {
            bossImage = transform.Find("TextureBossImage").gameObject.AddComponent<BossImageLoader>();
        }

        // The slug is zero-based; the file name is one-based and padded to two digits, e.g. slug 4
        // gives "boss_05.png", slug 11 gives "boss_12.png".
        int bossImgSlug = Convert.ToInt32(data["bossSlug"]) + 1;
        bossImage.Slug = "boss_" + (bossImgSlug > 9 ? string.Empty + bossImgSlug : "0" + bossImgSlug) + ".png";
        bossImage.Reset();
    }

    protected void UpdateHint(Hashtable data)
    {
        HNLocalizationUtils.SetUILabelText(bossName, data["bossName"].ToString());
        HNLocalizationUtils.SetUILabelText(hintText, data["hintText"].ToString());
        // The hint colour is reset on each load to undo any colour set earlier.
        hintText.color = DEFAULT_COLOR;
    }

    protected virtual void UpdateProgress(Hashtable data)
    {
        Mission m = this.GetMission();
        // Without a mission the slider keeps its previous value. For example, CurrentCount 3 and
        // TotalCount 10 give a slider value of 0.3.
        if(m != null)
        {
            // The ratio needs TotalCount to be nonzero.
            progress.sliderValue = (float)m.CurrentCount / (float)m.TotalCount;
        }
    }

    /// <summary>
    /// Runs until the activation time is reached, then shows the zero string and stops.
    /// </summary>
    protected IEnumerator UpdateTimer()
    {
        while (true)
        {
            TimeSpan deltaTime = ServerTimeToLocalDelta(activationTime);

            // Zero or negative ticks mean the activation time has been reached.
            if (deltaTime.Ticks <= 0)
            {
                HNLocalizationUtils.SetUILabelText(time, FormatZeroString());
                yield break;
            }
            HNLocalizationUtils.SetUILabelText(time, FormatDeltaTime(deltaTime));
            // The label shows only hours and minutes, so a refresh every 0.2 seconds picks up each
            // minute change promptly.
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Converts the epoch activation time to UTC, shifts it by the socket when one exists, and
    /// returns its distance from now; negative once past.
    /// </summary>
    protected TimeSpan ServerTimeToLocalDelta(double serverActivationTime)
    {
        DateTime timeToConvert = Misc.EpochToUniversalTime(serverActivationTime);
        DateTime localDate = timeToConvert;
        // With no current socket, the UTC time is used without a shift.
        if (SocketsManager.instance.curSocket != null)
            localDate = SocketsManager.instance.curSocket.ConvertToLocalTime(timeToConvert);

        // The result is positive while the activation lies ahead. For example, an activation 90
        // minutes from now gives 1:30:00.
        return (localDate - DateTime.UtcNow);
    }

    /// <summary>
    /// Days are dropped: 1 day 2 h 5 min shows as "2h 5min".
    /// </summary>
    protected string FormatDeltaTime(TimeSpan deltaTime)
    {
        StringBuilder s = new StringBuilder();
        // Hours (0–23) and Minutes (0–59) are components, not totals. For example, 45 seconds left
        // shows "0h 0min".
        s.Append(deltaTime.Hours.ToString() + "h " + deltaTime.Minutes.ToString() + "min");
        return s.ToString();
    }

    private string FormatZeroString()
    {
        // A fixed string in a different format from FormatDeltaTime, shown once the countdown
        // ends.
        return "00:00:00";
    }

    public UITexture FetchBossTexture()
    {
        // Returns null when no loader was assigned in the inspector and UpdateBossImage has not
        // yet created one.
        if(bossImage != null)
            return bossImage.GetComponent<UITexture>();
        return null;
    }

}
