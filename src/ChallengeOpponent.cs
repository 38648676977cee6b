/*
 * Drives the opponent avatar shown on the challenge screen. Start builds the avatar from the duel
 * context's opponent dressing and parks it at FAR_POSITION. InitStateUpdate then waits until both
 * animation and dressing are ready, configures the clips once, moves the avatar into view, fades
 * any WildcatScene object out, and starts a chain of coroutines. That chain replays the breath
 * clip and, after each pass, may insert one of two random clips before returning to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChallengeOpponent : CharacterBaseController
{
    static Vector3 OPPONENT_AVATAR_INIT_POSITION = new Vector3(-15f, -2f, 0.65f);
    /// <summary>
    /// Key of the main clip, set in ConfigAnimClips; the play coroutines later replace it with the
    /// breath clip key.
    /// </summary>
    string		animClipNameKey = null;
    string 		idleAnimClipNameKey = null;
    /// <summary>
    /// Animation name resolved in InitCharacter; it is compared with "female" to pick the main
    /// clip, its wrap mode and the play coroutine.
    /// </summary>
    string 		avatarGender = null;
    public override void Start()
    {
        base.Start();

        // InitCharacter creates the avatar and sets avatarGender, which ConfigAnimClips and
        // InitStateUpdate read later.
        InitCharacter();
        AddBricks(DuelContext.instance.opponent.Badge_info, DuelContext.instance.opponent.Is_female);

        HNDebug.Log("[ChallengeOpponent Start] fromWildcat = " + DuelContext.instance.fromWildcat);

        // The avatar stays off screen until InitStateUpdate finds it ready and calls
        // ShowAndMoveOpponent.
        transformRef.position = FAR_POSITION;
    }
    
    void ShowAndMoveOpponent()
    {
        transformRef.position = GameUtils.AVATAR_POSITION_ON_CHALLENGE;
        FadeOutWildcatSceneIfNeeded();
    }
    
    void FadeOutWildcatSceneIfNeeded()
    {
        // Looks the scene object up by name on each call; when none exists, nothing is faded.
        GameObject obj = GameObject.Find("WildcatScene");
        if (obj)
        {
            HNDebug.Log("[ChallengeOpponent Start] Oh we've found a WildcatScene obj");
            WildcatScene wildcatScene = obj.GetComponent<WildcatScene>();
            wildcatScene.SceneStartFadeOut();
        }
    }
    
    void InitCharacter()
    {
        string animName = null;
        string weapon = null;
        Hashtable dressingHashtable = null;
        // When the opponent's dressing can't be parsed, falls back to a gendered default:
        // animation "female" or "male", a "rusty-revolver", and the default dressing for that
        // gender.
        if (GameUtils.RetrieveAvatarInfo(DuelContext.instance.opponent.Dressing, out animName, out weapon, out dressingHashtable))
        {
        }
        else
        {
            animName = DuelContext.instance.opponent.Is_female ? "female" : "male";
            weapon = "rusty-revolver";
            dressingHashtable = GameUtils.GetDefaultDressing(DuelContext.instance.opponent.Is_female);
        }
        avatarGender = animName;
  
        // Outfit collections searched besides the avatar's own; the tutorial adds "Tutorial".
        string[] additionalOutfitCollections = new string[]{"Shared"};
        if (TutorialUtils.IsWildcat)
        {
            additionalOutfitCollections = new string[]{"Shared", "Tutorial"};
        }

        Init(DuelContext.instance.opponent.Id, AvatarAssetManager.Instance.CreateAvatar(
                 DuelContext.instance.opponent.Id, 
                 avatarGender,
                 weapon, 
                 dressingHashtable, 
                 Vector3.down, 
                 Color.gray,
                 additionalOutfitCollections));
     
        // Scale depends on gender through CalculateScale; AVATAR_DEFAULT_SCALE is the branch for
        // no opponent.
        Vector3 avatarScale = DuelContext.instance.opponent == null ? AVATAR_DEFAULT_SCALE :
                                                                      CharacterBaseController.CalculateScale(DuelContext.instance.opponent.Is_female);
        
        avatarMisc.ModifyWeaponParent(weapon);
        avatarMisc.TransformRef.localScale = avatarScale;
        avatarMisc.ModifyShadow(GameUtils.SALOON_AVATAR_SHADOW_PARAMS);
    }

    protected override void ConfigAnimClips()
    {
        // Main clip: when this player started the duel, the tutorial uses its mean clip, females
        // get the default clip and everyone else the scared one; when challenged, the breath clip.
        // Female main clips play once, others loop.
        if (DuelContext.instance.initiatedByMe)
        {
            if (TutorialUtils.IsWildcat)
            {
                animClipNameKey = "Tutorial_Fight3Mean";
            }
            else
            {
                animClipNameKey = avatarGender == "female" ? "Shared_ChallengeOpponentDefault" : "Shared_PlayerChallengeOpponentScared";
            }
        }
        else
        {
            animClipNameKey = "Shared_ChallengeOpponentBreath";
        }

        AnimClipConfig mainClip = new AnimClipConfig(animClipNameKey,
                                             avatarGender == "female" ? WrapMode.Once : WrapMode.Loop,
                                             AnimationBlendMode.Blend);
        
        idleAnimClipNameKey = "Shared_Idle_";
        AnimClipConfig idleClip = new AnimClipConfig(idleAnimClipNameKey,
                                                WrapMode.Loop,
                                                AnimationBlendMode.Blend);

        AnimClipConfig opponentBreathClip = new AnimClipConfig("Shared_ChallengeOpponentBreath",
                                                WrapMode.Once,
                                                AnimationBlendMode.Blend);

        AnimClipConfig randomClip1 = new AnimClipConfig("Shared_ChallengeOpponentRandom1",
                                                WrapMode.Once,
                                                AnimationBlendMode.Blend);
        
        AnimClipConfig randomClip2 = new AnimClipConfig("Shared_ChallengeOpponentRandom2",
                                                WrapMode.Once,
                                                AnimationBlendMode.Blend);        

        // Registers all five clips; PlayLoopedAnimation and PlayRandomedAnimation index avatarAnim
        // by key, so every key they play must be in this list.
        avatarAnim.Config(new AnimClipConfig[]
            {
                mainClip, idleClip, opponentBreathClip, randomClip1, randomClip2
            });
    }
    
    protected override void InitStateUpdate ()
    {
        // Returns until both the animation and the dressing components exist.
        if (avatarAnim == null || avatarDressing == null) {
            return;
        }
        
        // Animation and dressing are not always available at the same time, sometimes animation comes later.
        if (avatarAnim.CanPlay &&
            !animConfiged)
        {
            ConfigAnimClips();
            // The flag makes clip configuration, and the tutorial's dynamite and lasso, happen
            // only once.
            animConfiged = true;

            if (TutorialUtils.IsWildcat)
            {
                AddDynamite();
                AddLasso();
            }            
        }
        
        // Dressing generation must also be finished, so the avatar is moved into view only once
        // dressed.
        if (animConfiged && !avatarDressing.IsGenerating) {
            status = CharacterBaseController.Status.Normal;
            
            ShowAndMoveOpponent();

            // Decide what kind animations to play
            if (avatarGender == "female") {
                StartCoroutine(PlayFemaleAnim());
            } else {
                StartCoroutine(PlayMaleAnim());
            }
	    }
    }
    
    IEnumerator PlayMaleAnim()
    {
        // Overwrites the main key with the breath clip, so the loop starts from breath whatever
        // key ConfigAnimClips chose.
        animClipNameKey = "Shared_ChallengeOpponentBreath";
        string animClipNameKey_other1 = "Shared_ChallengeOpponentRandom1";
        string animClipNameKey_other2 = "Shared_ChallengeOpponentRandom2";

        string[] randomedAnimationKeys = new string[] {animClipNameKey_other1, animClipNameKey_other2};
        StartCoroutine(PlayLoopedAnimation(animClipNameKey, randomedAnimationKeys)); 
        yield return null;
    }

    IEnumerator PlayFemaleAnim()
    {
        animClipNameKey = "Shared_ChallengeOpponentBreath";
        string animClipNameKey_other1 = "Shared_ChallengeOpponentRandom1";
        string animClipNameKey_other2 = "Shared_ChallengeOpponentRandom2";
        string[] randomedAnimationKeys = new string[] {animClipNameKey_other1, animClipNameKey_other2};
        StartCoroutine(PlayLoopedAnimation(animClipNameKey, randomedAnimationKeys)); 
        yield return null;
    }

    IEnumerator PlayLoopedAnimation(string animClipNameKey, string[] randomedAnimationKeys)
    {
        // Something random can play in somehow 'slim' chance.
        UnityEngine.Random.seed = (int)UnityEngine.Time.time;
        // Random.Range on ints excludes its maximum, so r runs from 0 to the key count; with two
        // keys r is 0, 1 or 2. 0 replays the loop clip, while 1 and 2 play
        // randomedAnimationKeys[0] or [1] next.
        int animLength = randomedAnimationKeys.Length;
        int r = UnityEngine.Random.Range(0, animLength+1);
 	    float time = avatarAnim[animClipNameKey].length;
        avatarAnim.CrossFade(animClipNameKey);
        // Waits one full clip length before choosing the next step; each step starts a new
        // coroutine, so the chain runs until the game object is deactivated or destroyed.
        yield return new WaitForSeconds(time);
        if (r == 0) {
            StartCoroutine(PlayLoopedAnimation(animClipNameKey, randomedAnimationKeys)); 
        } else {
            StartCoroutine(PlayRandomedAnimation(animClipNameKey, randomedAnimationKeys, randomedAnimationKeys[r - 1])); 
        }
    }

    IEnumerator PlayRandomedAnimation(string animClipNameKey, string[] randomedAnimationKeys, string randomedAnimationKey)
    {
        // Plays the chosen random clip once, waits its length, then hands back to
        // PlayLoopedAnimation with the same keys.
        avatarAnim.CrossFade(randomedAnimationKey);
        float time = avatarAnim[randomedAnimationKey].length;
        yield return new WaitForSeconds(time);
  	    StartCoroutine(PlayLoopedAnimation(animClipNameKey, randomedAnimationKeys)); 
    }
}
