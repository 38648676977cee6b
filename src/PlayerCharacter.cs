/*
 * Drives a saloon avatar's life cycle and animation for a player character. InitStateUpdate runs
 * every frame until the dressing and animation components exist, then calls Setup, configures
 * clips and samples the idle pose, and switches status to NORMAL once all three are done.
 * NormalStateUpdate then plays idle, move and expression clips while the avatar is on screen and
 * refreshes its state board. A static lock shared by every instance lets only one character play a
 * move animation at a time. Opening and closing the detail view swap clip setups in coroutines and
 * animate the shadow and state board over the body clip's length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class PlayerCharacter : CharacterBaseController
{
	/// <summary>
	/// Shadow alpha used while the detail view is open; ManuallyResetAvatarShadowPosition also
	/// applies it.
	/// </summary>
	protected const float DETAIL_AVATAR_SHADOW_ALPHA = 0.6588235378265381f;
	protected const float OPEN_DETAIL_SHADOW_ANIM_DELAY = 0.5f;
	protected const float CLOSE_DETAIL_SHADOW_ANIM_DELAY = 0.5f;
	/// <summary>
	/// Shadow offsets for the detail view, chosen by isFemale in OpenDetailCo.
	/// </summary>
	protected const float MALE_DETAIL_AVATAR_SHADOW_X = 0.00323f;
	protected const float MALE_DETAIL_AVATAR_SHADOW_Y = 0f;
	protected const float MALE_DETAIL_AVATAR_SHADOW_Z = 0f;
	protected const float FEMALE_DETAIL_AVATAR_SHADOW_X = 0f;
	protected const float FEMALE_DETAIL_AVATAR_SHADOW_Y = -0.3f;
	protected const float FEMALE_DETAIL_AVATAR_SHADOW_Z = 0.1f;

	/// <summary>
	/// Seconds around which CalculateNextAnimateTime centres the next move, jittered by the random
	/// ranges below.
	/// </summary>
	protected const float ANIMATION_BASIC_IDLE_TIME = 10f;
	protected const float ANIMATION_FIRST_BASIC_IDLE_TIME = 10f;
	protected const float ANIMATION_RANDOM_IDLE_TIME = 3f;
	protected const float ANIMATION_FIRST_RANDOM_IDLE_TIME = 8f;

	// This is intented X value to place the Detail State Board for users at face value.
	// For some reason the Detail ResultController being modified as the Golden Avatar increases in size so this offsets
	// back to the origin for that
	const float DETAIL_STATE_BOARD_X = 1.4f;
		
	/// <summary>
	/// Local z of the state board while the detail view is open; its x comes from
	/// DETAIL_STATE_BOARD_X or 0.3 depending on RichGolden.
	/// </summary>
	const float DETAIL_STATE_BOARD_Z = 2.6f;

	// Animation.
	protected static int whoIsPlayingAnimation = -1;
	protected string expressionAnimClipKey;
	protected string moveAnimClipKey;
	protected string idleAnimClipKey;
	protected string challengeAnimClipKey;
	/// <summary>
	/// Set when idle is restored; UpdateAnimation then cross-fades the base expression back in once
	/// idle is playing, and clears the flag.
	/// </summary>
	protected bool shouldRecoverBaseExpression = false;
	protected string expressionClip;
	/// <summary>
	/// Time.time before which UpdateExpressionAnimation won't replay the expression clip.
	/// </summary>
	protected float expressionFinishedTime = 0f;
	/// <summary>
	/// Time.time of the next move attempt. Zero or less means idle hasn't been started since the
	/// last reset, so UpdateAnimation starts it; positive infinity, set while opening the detail
	/// view, suppresses moves.
	/// </summary>
	protected float nextMoveAnimateTime = 0f;
	/// <summary>
	/// Marks that OpenDetailCo reconfigured idle as additive, so it has to be set back to a blended
	/// loop once the detail view is left.
	/// </summary>
	protected bool idleAnimStateChanged = false;

	// Mood/Condition.
	protected CharacterPhysicalCondition physicalCondition = CharacterPhysicalCondition.HEALTHY;
	/// <summary>
	/// While true, UpdateAnimation doesn't restore idle and ResumeAnimation does nothing.
	/// </summary>
	public bool isInDetailScene = false;

	// Reinit
	protected bool setupMark = false;
	/// <summary>
	/// Set by SampleAnim; InitStateUpdate waits for it before entering NORMAL.
	/// </summary>
	protected bool animSampled = false;
	protected bool isStandStillCurrentTime = false;

	/// <summary>
	/// Only created in Setup for other players who are injured; every state-board method checks it
	/// for null.
	/// </summary>
	protected StateBoardController stateBoard;
	public bool shouldUpdateStateBoard = true;

	/// <summary>
	/// Holds the visibility computed in the latest NormalStateUpdate.
	/// </summary>
	protected bool wasVisibleLastFrame = true;
	public bool WasVisibleLastFrame { get { return wasVisibleLastFrame; } }

	// Avatar is female or not.
	protected abstract bool isFemale { get; }
	protected abstract PLAYER_STATE playerState { get; }
	protected abstract Vector3 avatarLocalScale { get; }
	protected abstract bool isScrollingFast { get; }
	
	/// <summary>
	/// Polled each frame; each step runs once, guarded by its flag. Setup waits for dressing to
	/// finish generating, and clip configuration waits for avatarAnim.CanPlay. Because SampleAnim
	/// is a coroutine, status turns NORMAL on a later frame, after animSampled is set.
	/// </summary>
	protected override void InitStateUpdate()
	{
		if (!avatarDressing || !avatarAnim) return;

		if (!avatarDressing.IsGenerating && !setupMark) {
			Setup();
			setupMark = true;
		}
		if (avatarAnim.CanPlay && !animConfiged) {
			ConfigAnimClips();
			StartCoroutine(SampleAnim());
			animConfiged = true;
		}

		// Update status.
		if (setupMark && animConfiged && animSampled) {
			status = Status.NORMAL;
		}
	}

	/// <summary>
	/// Runs each frame in NORMAL status. Visibility is checked once and passed to UpdateAnimation,
	/// and the state board is only refreshed while the avatar is visible.
	/// </summary>
	protected override void NormalStateUpdate()
	{
		bool visible = IsCharacterVisible();
		UpdateAnimation(visible, isScrollingFast);

		if (visible) {
			UpdateStateBoard();
		}

		wasVisibleLastFrame = visible;
	}

	#region Basic Logic
	/// <summary>
	/// Creates a state board only when this character isn't the local player and is injured, then
	/// adds a box collider and applies the subclass scale.
	/// </summary>
	protected virtual void Setup()
	{
		// Create stateboard.
		if (id != ((TPlayer)UserContext.instance.me).Id && physicalCondition == CharacterPhysicalCondition.BE_INJURED) {
			stateBoard = StateBoardManager.Instance.Request();
			stateBoard.AddTo(transformRef);
		}

		// Setup box collider.
		avatarMisc.AddBoxCollider();

		// Setup avatar transform.
		avatarComponents.AvatarTransform.localScale = avatarLocalScale;
	}

	/// <summary>
	/// Chooses a random base expression for this instance and fixed clip names for move and idle.
	/// ConfigAnimClips and the animation methods read these keys, so they must be set before clips
	/// are configured.
	/// </summary>
	protected virtual void DecideAnimations()
	{
		// Avatar animation names.
		expressionAnimClipKey = AvatarAnimationClips.GetRandomExpression();
		challengeAnimClipKey = "Saloon_OpponentChallengedBody";
		moveAnimClipKey = "Saloon_LookAround_";
		idleAnimClipKey = "Shared_Idle_";

		// Change this to differentiate with avatarAnim[moveAnimClipKey].
		expressionClip = expressionAnimClipKey;
	}

	protected override void SetAvatarTransform()
	{
		avatarComponents.AvatarTransform.localPosition = Vector3.zero;
		avatarComponents.AvatarTransform.localRotation = Quaternion.identity;
	}
	#endregion

	#region Animation
	/// <summary>
	/// Idle and body clips use Blend while move and expression clips use Additive, so moves and
	/// expressions layer over the idle pose. The base expression is bound to the head bone, looked
	/// up in HEAD_BONE_NAMES by the avatar transform's name.
	/// </summary>
	protected override void ConfigAnimClips()
	{
		AnimClipConfig idleConfig = new AnimClipConfig(idleAnimClipKey, WrapMode.Loop, AnimationBlendMode.Blend, 1f, 0);
		AnimClipConfig moveConfig = new AnimClipConfig(moveAnimClipKey, WrapMode.Once, AnimationBlendMode.Additive, 1f, 1);
		AnimClipConfig challengeConfig = new AnimClipConfig(challengeAnimClipKey, WrapMode.ClampForever, AnimationBlendMode.Blend, 1f, 0);
		AnimClipConfig challengeExpressionConfig = new AnimClipConfig("Saloon_OpponentChallengedExpression", WrapMode.Once, AnimationBlendMode.Additive, 1f, 2);
		AnimClipConfig cancelConfig = new AnimClipConfig("Saloon_CancellationChallengeBody", WrapMode.Once, AnimationBlendMode.Blend, 1f, 0);
		AnimClipConfig cancelExpressionConfig = new AnimClipConfig("Saloon_CancellationChallengeExpression", WrapMode.Once, AnimationBlendMode.Additive, 1f, 2);
		AnimClipConfig defaultConfig = new AnimClipConfig("Shared_AvatarUseExpressionDefault", WrapMode.ClampForever, AnimationBlendMode.Additive, 1, 2);

		Transform headBone = avatarDressing.bones[AvatarDressingController.HEAD_BONE_NAMES[avatarComponents.AvatarTransform.name].ToString()];
		AnimClipConfig baseExpressionConfig = new AnimClipConfig(expressionAnimClipKey, WrapMode.Loop, AnimationBlendMode.Blend, 2, headBone);

		avatarAnim.Config(new AnimClipConfig[] {idleConfig, moveConfig, challengeConfig, challengeExpressionConfig, cancelConfig, cancelExpressionConfig, defaultConfig, baseExpressionConfig});
	}

	/// <summary>
	/// Marks the detail scene before the coroutine starts, so UpdateAnimation stops restoring idle
	/// from this frame on.
	/// </summary>
	public virtual void OnOpenDetail()
	{
		isInDetailScene = true;
		StartCoroutine(OpenDetailCo());
	}

	/// <summary>
	/// Puts the avatar in the challenged pose: idle is reconfigured as an additive layer under the
	/// ClampForever challenge body, which holds its last frame. Moves are suppressed by setting
	/// nextMoveAnimateTime to infinity.
	/// </summary>
	protected IEnumerator OpenDetailCo()
	{
		shouldRecoverBaseExpression = false;
		
		avatarAnim.Stop();

		// Wait for 1 frame, otherwise state transition is hard coded and forceCurve will fail.
		// or there will be a jump.
		yield return null;
		
		AnimClipConfig idleConfig = new AnimClipConfig(idleAnimClipKey, WrapMode.Loop, AnimationBlendMode.Additive, 1f, 1);
		avatarAnim.Config(new AnimClipConfig[] {idleConfig});
		idleAnimStateChanged = true;
		
		avatarAnim.Play(new string[] {idleAnimClipKey,
									  challengeAnimClipKey,
									  "Saloon_OpponentChallengedExpression"});
		// Delays UpdateExpressionAnimation, which still runs while moves are suppressed, so the
		// base expression doesn't cross-fade over the challenged expression right away.
		expressionFinishedTime = Time.time + avatarAnim.GetAnimationLength( "Saloon_CancellationChallengeExpression" );
		nextMoveAnimateTime = float.PositiveInfinity;

		// Shadow animation.
		AnimationState open_detail_body = avatarAnim[challengeAnimClipKey];
		// The shadow and board moves last as long as the challenge body clip, or 0.5 s when that
		// clip is missing.
		float openDetailBodyAnimLength = open_detail_body == null ? OPEN_DETAIL_SHADOW_ANIM_DELAY : open_detail_body.length;
		
		float shadowOffsetX = isFemale ? FEMALE_DETAIL_AVATAR_SHADOW_X : MALE_DETAIL_AVATAR_SHADOW_X;
		float shadowOffsetY = isFemale ? FEMALE_DETAIL_AVATAR_SHADOW_Y : MALE_DETAIL_AVATAR_SHADOW_Y;
		float shadowOffsetZ = isFemale ? FEMALE_DETAIL_AVATAR_SHADOW_Z : MALE_DETAIL_AVATAR_SHADOW_Z;
		AnimateShadow(DETAIL_AVATAR_SHADOW_ALPHA, shadowOffsetX, shadowOffsetY, shadowOffsetZ, OPEN_DETAIL_SHADOW_ANIM_DELAY, openDetailBodyAnimLength);

		// Board x is DETAIL_STATE_BOARD_X for RichGolden avatars and 0.3 otherwise.
		float _DETAIL_STATE_BOARD_X = RichGolden ? DETAIL_STATE_BOARD_X : 0.3f;

		if (stateBoard != null) {
			iTween.MoveTo(stateBoard.board, iTween.Hash("isLocal", true,
			                                            "x", _DETAIL_STATE_BOARD_X,
			                                            "z", DETAIL_STATE_BOARD_Z,
			                                            "time", openDetailBodyAnimLength));
		}
	}

	/// <summary>
	/// recoverIdle chooses whether idle is queued back after the cancellation animation.
	/// </summary>
	public virtual void OnCloseDetail(bool recoverIdle)
	{
		StartCoroutine(CloseDetailCo(recoverIdle));
	}

	/// <summary>
	/// Plays the cancellation body and expression, falling back to the base clip when the body clip
	/// is missing, and optionally queues idle behind them. The shadow returns to the saloon alpha
	/// with no offset and the state board to its default position, both over the cancellation body
	/// length or 0.5 s.
	/// </summary>
	protected IEnumerator CloseDetailCo(bool recoverIdle)
	{
		avatarAnim.Stop();
		
		// Wait for 1 frame, otherwise state transition is hard coded and forceCurve will fail.
		// or there will be a jump.
		yield return null;

		// play close detail expression animation
		avatarAnim.Play( new string[] { "Saloon_CancellationChallengeExpression" } );
		expressionFinishedTime = Time.time + avatarAnim.GetAnimationLength( "Saloon_CancellationChallengeExpression" );

		avatarAnim.Play(new string[] {"Saloon_CancellationChallengeBody"});
		if (avatarAnim["Saloon_CancellationChallengeBody"] == null) {
			avatarAnim.Play(new string[] {"base"});
		}

		if (recoverIdle) {
			// Clearing idleAnimStateChanged here keeps UpdateAnimation from reconfiguring idle a
			// second time; the base expression comes back once idle plays.
			AnimClipConfig idleConfig = new AnimClipConfig(idleAnimClipKey, WrapMode.Loop, AnimationBlendMode.Blend, 1f, 0);
			avatarAnim.Config(new AnimClipConfig[] {idleConfig});
			avatarAnim.CrossFadeQueued(idleAnimClipKey);
			shouldRecoverBaseExpression = true;
			idleAnimStateChanged = false;
		}

		// Shadow animation.
		AnimationState close_detail_body = avatarAnim["Saloon_CancellationChallengeBody"];
		float closeDetailBodyAnimLength = close_detail_body == null ? CLOSE_DETAIL_SHADOW_ANIM_DELAY : close_detail_body.length;
		AnimateShadow(GameUtils.SALOON_AVATAR_SHADOW_PARAMS.y, 0f, 0f, 0f, CLOSE_DETAIL_SHADOW_ANIM_DELAY, closeDetailBodyAnimLength);

		if (stateBoard != null) {
			iTween.MoveTo(stateBoard.board, iTween.Hash("isLocal", true,
			                                            "x", StateBoardController.STATE_BOARD_POSITION.x,
			                                            "z", StateBoardController.STATE_BOARD_POSITION.z,
			                                            "time", closeDetailBodyAnimLength));
		}

		OnShowDetail(false);
	}

	/// <summary>
	/// Off screen, everything is stopped and the move lock freed. When the avatar becomes visible
	/// again, nextMoveAnimateTime is zero, so idle (plus the base expression if not healthy) starts
	/// at once and the first move is scheduled 2–18 s later. After that, moves and expression
	/// replays run on their timers.
	/// </summary>
	protected void UpdateAnimation(bool visible, bool scrollingFast)
	{
		// If not visible, then reset all state.
		if (!visible) {
			if (avatarAnim.isPlaying) {
				StopAndResetAllAnim();
			}
		} else {
			// idle
			if (idleAnimStateChanged && !isInDetailScene) {
				AnimClipConfig idleConfig = new AnimClipConfig(idleAnimClipKey, WrapMode.Loop, AnimationBlendMode.Blend, 1f, 0);
				avatarAnim.Config(new AnimClipConfig[] {idleConfig});

				// Without playing CrossFade may cause fade from the initial pose.
				avatarAnim.CrossFadeQueued(idleAnimClipKey);

				// Recover base expression.
				shouldRecoverBaseExpression = true;
				idleAnimStateChanged = false;
			}

			// Zero means idle hasn't run since the last reset; fast scrolling defers starting it.
			if (nextMoveAnimateTime <= 0f && !scrollingFast) {
				if (physicalCondition == CharacterPhysicalCondition.HEALTHY) {
					avatarAnim.Play(new string[] {idleAnimClipKey});
				} else {
					avatarAnim.Play(new string[] {idleAnimClipKey, expressionClip});
				}
				nextMoveAnimateTime = CalculateNextAnimateTime(true);
			} else {
				UpdateMoveAnimation(scrollingFast);
				UpdateExpressionAnimation(scrollingFast);

				// Brings the base expression back once after idle resumes and schedules the next
				// move.
				if (shouldRecoverBaseExpression && avatarAnim.IsPlaying(idleAnimClipKey)) {
					avatarAnim.CrossFade(expressionClip);
					nextMoveAnimateTime = CalculateNextAnimateTime(false);
					shouldRecoverBaseExpression = false;
				}
			}
		}
	}

	/// <summary>
	/// Acts only when the move timer is due. If idle is playing, a move starts when no other
	/// character holds the lock and the view isn't scrolling fast; otherwise it is retried 7–13 s
	/// later. If something else is playing, such as a finished move, idle is replayed and a new
	/// attempt is scheduled.
	/// </summary>
	protected void UpdateMoveAnimation(bool scrollingFast)
	{
		if (moveAnimClipKey == null) return;
		if (nextMoveAnimateTime < 0 || Time.time < nextMoveAnimateTime) return;
		if (avatarAnim == null) return;

		if (avatarAnim.IsPlaying(idleAnimClipKey)) {
			// Only play one move animation at one time.
			if (whoIsPlayingAnimation == -1 && !scrollingFast) {
				PlayMoveAnimation();
			}
			// If some one is playing the move animation, postpone it and try again later.
			else {
				nextMoveAnimateTime = CalculateNextAnimateTime(false);
			}
		}
		// 1. Always recover to base expression when a move animation is finished.
		// 2. If the character is in other move animation state, just recover to the
		// base move animation state, and play a new one later.
		// 3. Avoid to play two move animation at the same time.
		else {
			avatarAnim.Play(new string[] {idleAnimClipKey});
			nextMoveAnimateTime = CalculateNextAnimateTime(false);
		}
	}
	
	/// <summary>
	/// Poses the avatar at the end of idle before any clip plays. Idle, and for a non-healthy
	/// character also the base expression, are enabled at normalizedTime 1; after a frame or two
	/// the result is sampled and the states are disabled again. animSampled is set even when the
	/// idle clip is missing, so InitStateUpdate still completes.
	/// </summary>
	protected IEnumerator SampleAnim()
	{
		AnimationState idle = avatarAnim[idleAnimClipKey];
		if (idle != null) {
			idle.enabled = true;
			idle.normalizedTime = 1f;

			if (physicalCondition != CharacterPhysicalCondition.HEALTHY
			    && avatarAnim[expressionClip]) {
				AnimationState baseExpression = avatarAnim[expressionClip];
				baseExpression.enabled = true;
				baseExpression.normalizedTime = 1f;
				
				// In order to combine two animation together, we should wait at least 2 frames.
				yield return null;
				yield return null;
				
				// Recover.
				baseExpression.enabled = false;
			} else {
				yield return null;
			}

			if (avatarAnim) {
			  avatarAnim.Sample();
			}
			idle.enabled = false;
		}
	    animSampled = true;
	}
	
	/// <summary>
	/// Stops every clip and frees the move lock. Zeroing nextMoveAnimateTime after
	/// ReleaseMoveAnimLock overrides the postponement that call sets, so UpdateAnimation restarts
	/// idle on its next visible frame.
	/// </summary>
	protected void StopAndResetAllAnim()
	{
		avatarAnim.Stop();
		ReleaseMoveAnimLock();

		// Without doing this, avatar may do nothing at beginning.
		nextMoveAnimateTime = 0f;
	}
	
	/// <summary>
	/// Frees the shared move lock only if this character holds it, and postpones its own next move
	/// by 7–13 s. PlayMoveAnimation schedules this method by name through Invoke, so renaming it
	/// breaks that release.
	/// </summary>
	protected void ReleaseMoveAnimLock()
	{
		if (whoIsPlayingAnimation == id) {
			whoIsPlayingAnimation = -1;
			
			// Postpone another move animation.
			nextMoveAnimateTime = CalculateNextAnimateTime(false);
		}
	}
	
	/// <summary>
	/// Takes the shared lock with this id and plays the move clip. The release is timed from the
	/// clip's length. When the clip isn't found, no release is scheduled and the lock stays held
	/// until StopAndResetAllAnim or OnDestroy frees it.
	/// </summary>
	protected virtual void PlayMoveAnimation()
	{
		// Lock.
		whoIsPlayingAnimation = (int)id;

		avatarAnim.Play(new string[] {moveAnimClipKey});
		if (avatarAnim[moveAnimClipKey]) {
			Invoke("ReleaseMoveAnimLock", avatarAnim[moveAnimClipKey].length - FEMALE_DETAIL_AVATAR_SHADOW_Z);
		}
	}
	
	/// <summary>
	/// Replays the expression once it has finished, plus a 0.3 s gap that gives the blink its
	/// pause; for example, a 2 s clip restarts every 2.3 s. It isn't replayed while scrolling fast.
	/// </summary>
	protected virtual void UpdateExpressionAnimation(bool scrollingFast)
	{
		if (expressionClip == null) return;
		if (Time.time < expressionFinishedTime || scrollingFast) return;

		// To make avatar blink.
		expressionFinishedTime = Time.time + avatarAnim.GetAnimationLength(expressionClip) + 0.3f;
		avatarAnim.CrossFade(expressionClip);
	}

	/// <summary>
	/// Restarts from scratch outside the detail view: all clips stop. If the avatar is visible,
	/// idle and the base expression play with the next move 7–13 s away, which keeps
	/// UpdateAnimation from also starting idle.
	/// </summary>
	public void ResumeAnimation()
	{
		if (isInDetailScene) {
			return;
		}

		StopAndResetAllAnim();

		if (IsCharacterVisible()) {
			// idle
			AnimClipConfig idleConfig = new AnimClipConfig(idleAnimClipKey, WrapMode.Loop, AnimationBlendMode.Blend, 1f, 0);
			avatarAnim.Config(new AnimClipConfig[] {idleConfig});

			avatarAnim.Play(new string[] {idleAnimClipKey, expressionClip});
			nextMoveAnimateTime = CalculateNextAnimateTime(false);
		}
	}

	/// <summary>
	/// Counts as visible if any category renderer is visible; with no renderer dictionary it counts
	/// as hidden.
	/// </summary>
	protected virtual bool IsCharacterVisible()
	{
		if (this.avatarDressing.categoryRenderers != null) {
			foreach (Renderer renderer in this.avatarDressing.categoryRenderers.Values) {
				if (renderer.isVisible)	{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// First call gives now + 10 ± 8 s, so 2–18 s ahead, a wider spread; later calls give now + 10
	/// ± 3 s, so 7–13 s ahead.
	/// </summary>
	protected float CalculateNextAnimateTime(bool first)
	{
		return first ? Time.time + ANIMATION_BASIC_IDLE_TIME + Random.Range(-ANIMATION_FIRST_RANDOM_IDLE_TIME, ANIMATION_FIRST_RANDOM_IDLE_TIME) : 
			Time.time + ANIMATION_BASIC_IDLE_TIME + Random.Range(-ANIMATION_RANDOM_IDLE_TIME, ANIMATION_RANDOM_IDLE_TIME);
	}
	#endregion

	#region StateBoard
	/// <summary>
	/// Skipped when this character has no board or when board updates are switched off through
	/// shouldUpdateStateBoard.
	/// </summary>
	protected void UpdateStateBoard()
	{
		if (stateBoard == null) return;
		if (!shouldUpdateStateBoard) return;
		stateBoard.Update(playerState);
	}

	public virtual void ShowStateBoard()
	{
		if (stateBoard == null) return;
		stateBoard.Hide = false;
	}

	public void HideStateBoard()
	{
		if (stateBoard == null) return;
		stateBoard.Hide = true;
	}
	#endregion
	
	/// <summary>
	/// Returns false without an avatarMisc; otherwise applies the detail shadow alpha with zero
	/// offset, delay and time, and returns AnimateShadow's result.
	/// </summary>
	public bool ManuallyResetAvatarShadowPosition()
	{
		return avatarMisc == null ? false : AnimateShadow(DETAIL_AVATAR_SHADOW_ALPHA,
		                                                  0f,
														  0f, 
														  0f, 
														  0f, 
														  0f);
	}
	
	/// <summary>
	/// Restores the detail pose without a transition. The challenge body is set to its last frame,
	/// where ClampForever holds it, with idle additive on top. It expects the challenge clip to
	/// exist, since its state is used without a null check.
	/// </summary>
	public void OnBackDetail()
	{
		avatarAnim.Stop();

		AnimClipConfig challengeConfig = new AnimClipConfig(challengeAnimClipKey, WrapMode.ClampForever, AnimationBlendMode.Blend, 1f, 0);
		AnimClipConfig idleConfig = new AnimClipConfig(idleAnimClipKey, WrapMode.Loop, AnimationBlendMode.Additive, 1f, 1);

		avatarAnim.Config(new AnimClipConfig[] {idleConfig, challengeConfig});
		AnimationState challenge_body = avatarAnim[challengeAnimClipKey];
		challenge_body.normalizedTime = 1f;
		avatarAnim.Play(new string[] {idleAnimClipKey,
									  expressionClip,
									  challengeAnimClipKey});
	}
	
	/// <summary>
	/// Frees the static move lock if this character holds it; without this, no other character
	/// could start a move.
	/// </summary>
	public virtual void OnDestroy()
	{
		if (PlayerCharacter.whoIsPlayingAnimation == id) {
			PlayerCharacter.whoIsPlayingAnimation = -1;
		}
	}
}
