/*
 * Runs the lasso duel item on both sides. On the owner's side, Start loads a rope and a throw-out
 * prefab, Update keeps the rope aimed at ropeDest and shown only while flipEffectPhase is 0, and
 * ApplyToOpponent starts the throw. OnThrowOutTerminated then begins the pull loop,
 * OnPullingTerminated counts pulls up to effectTime before playing the gone animations, and
 * OnGoneTerminated destroys the objects. On the receiving side, ApplyToPlayer plays the fall-down
 * animation and OnFallDownPlayerTerminated hands the effect to playerController. configLassoSpeed
 * derives speedScale and effectTime from the description attributes and the opponent's dodge
 * ratio.
 */
using System;
using UnityEngine;

public class LassoItem : BaseDuelItem
{
    private const string ROPE_PREFAB_SUFFIX = "_RopePrefab";
    private const string THROWOUT_PREFAB_SUFFIX = "_ThrowOutPrefab";

    private const string ANIMATION_THROWOUT_LASSO = "LassoThrowOutPlayer";
    private const string ANIMATION_THROWOUT_ROPE = "LassoRope";
    private const string ANIMATION_PULL_LASSO = "LassoPulling";
    private const string ANIMATION_PULL_ROPE = "LassoRopePulling";
    private const string ANIMATION_GONE_LASSO = "LassoGone";
    private const string ANIMATION_GONE_ROPE = "LassoRopeGone";
    private const string ANIMATION_FALLDOWN = "LassoFallDownPlayer";

    private GameObject ropeObject;
    /// <summary>
    /// Fixed scene-space vectors: Start builds ropeDest from the first two, and the third offsets
    /// the rope from the lasso.
    /// </summary>
    private Vector3 ropeUp = new Vector3(0, 0.6311136f, 0.775569f);
    private Vector3 ropeOriginalPosition = new Vector3(5.020174f, 4.986259f, -37.2103f);
    private Vector3 ropeRelativeToLasso = new Vector3(-0.07888603f, -0.2987409f, 0.06969833f);
    private bool ropeVisible;
    private GameObject ropeChildObject;

    private GameObject throwOutObject;
    private LassoOnOpponentScript throwOutScript;

    public AudioClip throwSound;
    public AudioClip swingSound;
    public AudioClip fallSound;

    public Animation animationOnPlayer;

    /// <summary>
    /// Static, so it is shared by every lasso instance.
    /// </summary>
    private static bool isDebugPanelShowing;
#pragma warning disable 0219, 0414
    private static float speedScale_1 = 0.5f;
    private static float speedScale_2 = 0.4f;
    private static float speedScale_3 = 0.3f;
#pragma warning restore 0219, 0414
    /// <summary>
    /// Static, so a dodgeSpeedup attribute read by one lasso stays in effect for later ones.
    /// </summary>
    private static float dodgeSpeedupRatio = 1.333f;
    public static readonly float speedFactor = 0.4f;

    /// <summary>
    /// Completed pull cycles, compared against effectTime.
    /// </summary>
    private int pullLoopCounter;
    public bool isPlayingOnOpponent = false;

    /// <summary>
    /// Number of pull cycles before the lasso goes, set by configLassoSpeed.
    /// </summary>
    int effectTime;
    float speedScale;
    Vector3 ropeDest;

    public void configLassoSpeed()
    {
        if (description.Attributes.ContainsKey("dodgeSpeedup"))
        {
            dodgeSpeedupRatio = Convert.ToSingle(description.Attributes["dodgeSpeedup"]);
        }

        speedScale = Convert.ToSingle(description.Attributes["speed"]);
        TPlayerData opponentData = DuelContext.instance.opponentData;
        if (opponentData != null)
        {
            // Example: speed 0.4, Dodge_ratio 0.25 and dodgeSpeedupRatio 1.333 give 0.4 * 1.333 ≈
            // 0.533; without opponent data the attribute is used unchanged.
            speedScale *= (float)(1 + opponentData.Dodge_ratio * dodgeSpeedupRatio);
        }

        // Convert.ToInt32 rounds to the nearest integer, with halves going to even: time 10 and
        // speedScale 0.533 give 5.33, so 5 pulls.
        effectTime = Convert.ToInt32(Convert.ToSingle(description.Attributes["time"]) * speedScale);
    }

    public void Start()
    {
        // The aim point lies 60 units along ropeUp from ropeOriginalPosition; ApplyToOpponent
        // later replaces its x.
        ropeDest = ropeOriginalPosition + 60 * ropeUp;

        // Must come before ConfigAnim, which reads speedScale.
        configLassoSpeed();

        // Only the owner gets rope and throw-out objects, so on the other side ropeObject,
        // ropeChildObject and throwOutScript stay null.
        if (owner)
        {
            // create rope object
            UnityEngine.Object res = Resources.Load("DuelItem/" + description.Slug + ROPE_PREFAB_SUFFIX);
            ropeObject = Instantiate(res) as GameObject;
            ropeObject.transform.parent = parent;
            ropeChildObject = ropeObject.transform.GetChild(0).gameObject;

            // The rope starts hidden; Update shows it while flipEffectPhase is 0.
            SetRopeVisible(false);

            // create lasso
            UnityEngine.Object res2 = Resources.Load("DuelItem/" + description.Slug + THROWOUT_PREFAB_SUFFIX);
            throwOutObject = Instantiate(res2) as GameObject;
            throwOutScript = throwOutObject.GetComponentInChildren<LassoOnOpponentScript>();
        }

        // place player rope
        if (ropeObject)
        {
            ropeObject.transform.position = transform.position + ropeRelativeToLasso;
        }

        ConfigAnim();
    }

    private void ConfigAnim()
    {
        if (owner)
        {
            // Pull animations play at speedScale, so a faster lasso also pulls faster.
            animation[ANIMATION_PULL_LASSO].speed = speedScale;
            ropeChildObject.animation[ANIMATION_PULL_ROPE].speed = speedScale;
        }
    }

    public override void Update()
    {
        // point rope to lasso coordinately
        if (owner)
        {
            if (playerController.flipEffectPhase == 0)
            {
                // The ropeVisible check avoids walking the rope renderers every frame.
                if (!ropeVisible)
                {
                    SetRopeVisible(true);
                }

                // Turns the rope's up axis from its current position toward ropeDest.
                ropeObject.transform.up = (ropeDest - ropeObject.transform.position).normalized;
            }
            else
            {
                if (ropeVisible)
                {
                    SetRopeVisible(false);
                }
            }
        }
    }
    
    public override bool CanApply()
    {
        if (times <= 0)
        {
            return false;
        }

        if (!owner)
        {
            // The receiving side refuses while a flip effect is in progress.
            if (playerController.flipEffectPhase != 0)
            {
                return false;
            }
        }

        return true;
    }

    public override void ApplyToPlayer()
    {
        // Stops any running fall-down animation and lasso effect first, even when CanApply then
        // fails.
        ClearScreen();

        if (CanApply())
        {
            SetGameObjectVisible(true);
            animationOnPlayer.Play(ANIMATION_FALLDOWN);

            AudioController.PlaySoundClip(throwSound, this.gameObject, true);
        }
    }

    protected override void ClearScreen()
    {
        animationOnPlayer.Stop();
        playerController.ForceToStopLassoEffect();
    }

    public override void ApplyToOpponent()
    {
        isPlayingOnOpponent = true;

        // One use is spent per throw.
        times--;

        // play throw out anim (new version from 0321, will cause the shift of the whole prefab)
        animation.Play(ANIMATION_THROWOUT_LASSO);
        SetRopeVisible(true);
        ropeChildObject.animation.Play(ANIMATION_THROWOUT_ROPE);

        AudioController.PlaySoundClip(throwSound, this.gameObject, true);

        // Moves the aim point to the opponent's x, so Update swings the rope toward them.
        ropeDest.x = oppController.TransformRef.position.x;

        SendApplyItemMessage();
    }

    // called by 'animationOnPlayer'
    public void PlayFallDownOpponentAnimation()
    {
        throwOutScript.StartAnimation();
        // The opponent's lasso coroutine starts 0.05 s after the throw-out script.
        Invoke("PlayOpponentLassoAnimation", 0.05f);
    }

    public void PlayOpponentLassoAnimation()
    {
        StartCoroutine(oppController.OnStartLasso(speedScale));
    }

    public void OnThrowOutTerminated()
    {
        animation.Play(ANIMATION_PULL_LASSO);
        ropeChildObject.animation.Play(ANIMATION_PULL_ROPE);
        AudioController.PlaySoundClip(swingSound, this.gameObject, true);
    }

    public void OnPullingTerminated()
    {
        pullLoopCounter++;
        // Example: effectTime 5 gives four swing sounds, then the gone animations on the fifth
        // cycle.
        if (pullLoopCounter == effectTime)
        {
            animation.Play(ANIMATION_GONE_LASSO);
            ropeChildObject.animation.Play(ANIMATION_GONE_ROPE);
            throwOutScript.OnLassoGone();
            // Releases the opponent; StopLassoOnOpponentKilled plays the same animations without
            // this call.
            oppController.OnStopLasso();

            AudioController.PlaySoundClip(fallSound, this.gameObject, true);
        }
        else
        {
            AudioController.PlaySoundClip(swingSound, this.gameObject, true);
        }
    }

    public void StopLassoOnOpponentKilled()
    {
        // Acts only during a throw at the opponent.
        if (!isPlayingOnOpponent)
        {
            return;
        }

        animation.Play(ANIMATION_GONE_LASSO);
        ropeChildObject.animation.Play(ANIMATION_GONE_ROPE);
        throwOutScript.OnLassoGone();
    }

    public void OnGoneTerminated()
    {
        // Unity destroys objects at the end of the frame, so the flag reset below still runs.
        Destroy(gameObject);
        Destroy(throwOutObject);

        isPlayingOnOpponent = false;
    }

    public void OnFallDownPlayerTerminated()
    {
        // Half the time attribute, rounded with halves to even: 10 gives 5, 9 gives 4.
        int effectTime2 = Convert.ToInt32(Convert.ToSingle(description.Attributes["time"]) * 0.5f);
        playerController.StartLassoEffect(effectTime2, swingSound, fallSound, Convert.ToSingle(description.Attributes["time"]));

        // Hides the item; the effect carries on inside playerController.
        SetGameObjectVisible(false);
    }

    private void SetRopeVisible(bool isVisible)
    {
        ropeVisible = isVisible;

        // Covers every renderer under the rope, including the animated child.
        foreach (Renderer rederer in ropeObject.GetComponentsInChildren<Renderer>())
        {
            rederer.enabled = isVisible;
        }
    }

    public override void End()
    {
        base.End();

        // The throw-out object is not a child of this item, so it is destroyed separately.
        Destroy(throwOutObject);
    }

    private void OnDebugPanel()
    {
        // The GUI is scaled to a 320 by 480 layout whatever the screen size.
        float hScale = Screen.width / 320f;
        float vScale = Screen.height / 480f;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(hScale, vScale, 1));

        if (!isDebugPanelShowing)
        {
            if (GUI.Button(new Rect(260, 60, 35, 35), "<"))
            {
                isDebugPanelShowing = true;
            }

            return;
        }

        GUILayout.BeginArea(new Rect(10, 60, 300, 400));
        GUILayout.BeginVertical("box");

        GUILayout.Label("Shotgun tweak");

        GUILayout.BeginHorizontal();
        GUILayout.Label("speedScale_1: " + speedScale_1.ToString("#.000"), GUILayout.Width(100));
        speedScale_1 = GUILayout.HorizontalSlider(speedScale_1, 0, 2);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("speedScale_2: " + speedScale_2.ToString("#.000"), GUILayout.Width(100));
        speedScale_2 = GUILayout.HorizontalSlider(speedScale_2, 0, 2);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("speedScale_3: " + speedScale_3.ToString("#.000"), GUILayout.Width(100));
        speedScale_3 = GUILayout.HorizontalSlider(speedScale_3, 0, 2);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("dodgeSpeedupRatio: " + dodgeSpeedupRatio.ToString("#.000"), GUILayout.Width(100));
        dodgeSpeedupRatio = GUILayout.HorizontalSlider(dodgeSpeedupRatio, 0, 5);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100)))
        {
            isDebugPanelShowing = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
        GUILayout.EndArea();

		// Runs on every panel draw, so slider changes to dodgeSpeedupRatio reach speedScale and
		// effectTime at once; ConfigAnim is not re-run, so pull animation speeds keep their
		// earlier value.
		configLassoSpeed();
	}
}
