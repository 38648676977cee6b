using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Casino animation class.
///
/// </summary>
public class CASAnimation : MonoBehaviour {

	private class AnimInfo {
		public AnimInfo(string bn, string dan, float p=1.0f, bool nd=true, bool rd=true) {
			baseName = bn;
			deckAnimationName = dan;
			probabilityOfPlaying = p;
			hasNonDealerAnimation = nd;
			restoreDeckAtEnd = rd;
			delays = new Dictionary<Gender,float[]>();
		}
		public AnimInfo addDelays(Gender g, params float[] secs) {
			if( g == Gender.Both ) {
				delays[Gender.Male] = secs;
				delays[Gender.Female] = secs;
			}
			else {
				delays[g] = secs;
			}
			return this;
		}
		public string GetAnimationName(bool isDealer) {
			if( ! hasNonDealerAnimation ) return "Casino_" + baseName;
			return "Casino_" + (isDealer ? "Dealer" : "NonDealer") + baseName;
		}
		public string GetDeckAnimationName(bool isDealer, bool isFemale) {
			if( deckAnimationName == "" || !isDealer ) return "";
			return (isFemale ? "Female" : "Male") + "_Deck_Dealer" + baseName;
		}
		public float Delay(CASPlayer player, int index=0) {
			Gender g = (player.isFemale ? Gender.Female : Gender.Male);
			return delays[g][index];
		}
		public Dictionary<Gender, float[]> delays;
		public string baseName;
		public string deckAnimationName;
		public float probabilityOfPlaying;
		public bool hasNonDealerAnimation;
		public bool restoreDeckAtEnd;
	}
	public enum Type {
		StretchLeg,
		Sit,
		Shuffle,
		DealFirstFourCards,
		DealOneCardToDealer,
		DealOneCardToPlayer,
		StackToBet,
		StackToPot,
		BetToPot,
		Check,
		PlayerCollectChips,
		OpponentCollectChips,
		PushCollectChips,
		BigLoss,
		ToughLoss,
		CalledMyBustedHand,
		Idle,
		Thinking,
		Waiting,
		Hit,
		Stand,
		WalkAway,
		WalkIn
	}
	enum AnimLayer {
		Idle,
		Normal,
		StretchLeg
	}
	enum Gender {
		Male,
		Female,
		Both
	}
	public delegate void CardAnimationDoneEventFunc( GameObject cardContainer, CASCard card );
	public event CardAnimationDoneEventFunc CardAnimationDoneEvent;

	private static AnimInfo[] ANIMLIST( params AnimInfo[] anims ) {
		return anims;
	}

	private const float OpponentCardScaleFactor = 1.2f;
	private static readonly Dictionary<Type,AnimInfo[]> PlayerAnimations = new Dictionary<Type,AnimInfo[]>() {
		{ Type.StretchLeg,
			ANIMLIST(
				new AnimInfo("StretchLeg", "")
			)
		},
		{ Type.Sit,
			ANIMLIST(
				new AnimInfo("SittingV01", "")
			)
		},
		{ Type.Shuffle,
			ANIMLIST(
				new AnimInfo("ShufflingV01", "ShufflingV01")
			)
		},
		{ Type.DealFirstFourCards,
			ANIMLIST(
				new AnimInfo("DealerDealingCardStartV01", "", 1f, false).addDelays(Gender.Male, 0.53f, 0.58f, 0.78f, 0.58f).addDelays(Gender.Female, 0.4f, 0.65f, 0.65f, 0.65f)
			)
		},
		{ Type.DealOneCardToDealer,
			ANIMLIST(
				new AnimInfo("DealerDealingCardToDealerV01", "", 1f, false).addDelays(Gender.Male, 0.5f).addDelays(Gender.Female, 0.6f)
			)
		},
		{ Type.DealOneCardToPlayer,
			ANIMLIST(
				new AnimInfo("DealerDealingCardToPlayerV01", "", 1f, false).addDelays(Gender.Male, 0.6f).addDelays(Gender.Female, 0.5f)
			)
		},
		{ Type.StackToBet,
			ANIMLIST(
				new AnimInfo("BetFromRightToLeftV01", "").addDelays(Gender.Male, 0.6f, 0.6f).addDelays(Gender.Female, 0.55f, 0.45f)
			)
		},
		{ Type.StackToPot,
			ANIMLIST(
				new AnimInfo("BetFromRightToMiddleV01", "BetFromRightToMiddleV01").addDelays(Gender.Both, 0.5f, 0.5f)
			)
		},
		{ Type.BetToPot,
			ANIMLIST(
				new AnimInfo("BetFromLeftToMiddleV01", "").addDelays(Gender.Both, 0.6f, 0.7f)
			)
		},
		{ Type.Check,
			ANIMLIST(
				new AnimInfo("PassV01", ""),
				new AnimInfo("PassV02", "")
			)
		},
		{ Type.OpponentCollectChips,
			ANIMLIST(
				new AnimInfo("CollectChipsV01", "CollectChipsV01").addDelays(Gender.Male, 1f, 0.25f).addDelays(Gender.Female, 1.3f, 0.5f),
				new AnimInfo("WinV02", "WinV02").addDelays(Gender.Male, 0.84f, 0.3f).addDelays(Gender.Female, 0.84f, 0.3f)
			)
		},
		{ Type.PlayerCollectChips,
			ANIMLIST(
				new AnimInfo("", "").addDelays(Gender.Both, 0f)
			)
		},
		{ Type.PushCollectChips,
			ANIMLIST(
				new AnimInfo("PushV01", "PushV01").addDelays(Gender.Both, 1.7f)
			)
		},
		{ Type.BigLoss,
			ANIMLIST(
				new AnimInfo("LoseV03", "")
			)
		},
		{ Type.ToughLoss,
			ANIMLIST(
				new AnimInfo("LoseV01", "")
			)
		},
		{ Type.CalledMyBustedHand,
			ANIMLIST(
				new AnimInfo("LoseV02", "LoseV02")
			)
		},
		{ Type.Idle,
			ANIMLIST(
				new AnimInfo("IdleV01", "")
			)
		},
		{ Type.Thinking,
			ANIMLIST(
				new AnimInfo("ThinkingV01", "ThinkingV01"),
				new AnimInfo("ThinkingV02", ""),
				new AnimInfo("ThinkingV03", ""),
				new AnimInfo("ThinkingV04", ""),
				new AnimInfo("ThinkingV05", "ThinkingV05"),
				new AnimInfo("ThinkingV06", "")
			)
		},
		{ Type.Waiting,
			ANIMLIST(
				new AnimInfo("WaitingV01", "WaitingV01"),
				new AnimInfo("WaitingV02", "WaitingV02"),
				new AnimInfo("WaitingV03", "WaitingV03"),
				new AnimInfo("WaitingV04", "")
			)
		},
		{ Type.Hit,
			ANIMLIST(
				new AnimInfo("HitV01", ""),
				new AnimInfo("HitV02", "")
			)
		},
		{ Type.Stand,
			ANIMLIST(
				new AnimInfo("StandV01", "StandV01"),
				new AnimInfo("StandV02", "")
			)
		},
		{ Type.WalkAway,
			ANIMLIST(
				new AnimInfo("WalkAwayV01", "WalkAwayV01", 1f, true, false)
			)
		},
		{ Type.WalkIn,
			ANIMLIST(
				new AnimInfo("WalkInV01", "WalkInV01", 1f, true, false)
			)
		}
	};

	public void SetPot(CASStackedPot pot_) {
		pot = pot_;
	}

	public void ConfigAnimationClips(CASPlayer animPlayer) {
		AvatarAnimController controller = animPlayer.animController;
		if( controller == null ) return;
		AnimInfo[] idleAnims = PlayerAnimations[Type.Idle];
		foreach( AnimInfo anim in idleAnims ) {
			string maleAnim = anim.GetAnimationName(true);
			string femaleAnim = anim.GetAnimationName(false);
			AnimClipConfig maleClip = new AnimClipConfig(maleAnim, WrapMode.Loop, AnimationBlendMode.Blend, 1.0f, (int)AnimLayer.Idle, 1.0f);
			AnimClipConfig femaleClip = new AnimClipConfig(femaleAnim, WrapMode.Loop, AnimationBlendMode.Blend, 1.0f, (int)AnimLayer.Idle, 1.0f);
			controller.Config(maleClip, femaleClip);
		}

		if( animPlayer.isFemale ) {
			AnimInfo[] stretchAnims = PlayerAnimations[Type.StretchLeg];
			foreach( AnimInfo anim in stretchAnims ) {
				string maleAnim = anim.GetAnimationName(true);
				string femaleAnim = anim.GetAnimationName(false);
				string[] clipNames = { maleAnim, femaleAnim };
				foreach( string clipName in clipNames ) {
					if( controller[clipName] != null ) {
						controller[clipName].wrapMode = WrapMode.ClampForever;
						controller[clipName].layer = (int)AnimLayer.StretchLeg;
						controller[clipName].weight = 1.0f;
						controller[clipName].AddMixingTransform( animPlayer.transform.Find("gameskeleton/g_Root/g_Waist/g_Hip_L") );
						controller[clipName].AddMixingTransform( animPlayer.transform.Find("gameskeleton/g_Root/g_Waist/g_Hip_R") );
					}
				}
			}

		}
	}
		
	public bool IsPlaying(CASPlayer animPlayer, Type animType) {
		AnimInfo[] rawAnims = PlayerAnimations[animType];
		foreach( AnimInfo rawAnim in rawAnims ) {
			string animClip = rawAnim.GetAnimationName(animPlayer.isDealer);
			if( animPlayer.animController.IsPlaying(animClip) ) {
				return true;
			}
		}
		return false;
	}
	public bool isDealingCard { get; private set; }

	private int GetAnimIndex(Type animType, int debugIdx) {
		// Select an animation to play
		AnimInfo[] rawAnims = PlayerAnimations[animType];
		int animIndex = 0;
		if( rawAnims.Length > 1 ) {
			if( debugIdx < 0 ) {
				animIndex = Random.Range(0,rawAnims.Length);
			}
			else {
				animIndex = debugIdx;
			}
		}
		return animIndex;
	}
	private AnimInfo GetAnimationInfo(Type animType, int index) {
		AnimInfo[] rawAnims = PlayerAnimations[animType];
		if( rawAnims.Length > index ) {
			return rawAnims[index];
		}
		CASDebug.LogError("No " + animType + " animation at index: " + index);
		return rawAnims[0];
	}

	public CASAnimState PlayAnimation(CASPlayer animPlayer, Type animType, float probabilityOfPlaying=1.0f, int debugIdx=-1) {
		return PlayAnimationInternal( animPlayer, animType, probabilityOfPlaying, debugIdx );
	}
	private CASAnimState PlayAnimationInternal(CASPlayer animPlayer, Type animType, float probabilityOfPlaying=1.0f, int debugIdx=-1) {
		// Check if we should play this animation
		if( probabilityOfPlaying < 1.0f && Random.value > probabilityOfPlaying ) {
			return new CASAnimState(-1, 0f);
		}
		int animIndex = GetAnimIndex(animType,debugIdx);
		AnimInfo animInfo = GetAnimationInfo(animType,animIndex);
		string animName = animInfo.GetAnimationName(animPlayer.isDealer);
		string deckAnimName = animInfo.GetDeckAnimationName(animPlayer.isDealer,animPlayer.isFemale);
		
		StartCoroutine( PlayAnimationCo(animPlayer, animType, animName, deckAnimName, animInfo.restoreDeckAtEnd) );

		float apparentLength = 0.0f;
		AvatarAnimController controller = animPlayer.animController;
		if( controller != null  &&  controller[animName] != null ) {
			apparentLength = controller[animName].length;
		}
		
		return new CASAnimState(animIndex, apparentLength);
	}

	private IEnumerator PlayAnimationCo(CASPlayer animPlayer, Type animType, string animName, string deckAnimName, bool restoreDeckAtEnd=true) {
		bool hasDeckAnim = ! string.IsNullOrEmpty(deckAnimName);
		AvatarAnimController controller = animPlayer.animController;
		if( controller != null ) {
			// Ensure we can play
			for( int nFramesLeft=90; nFramesLeft>0 && !controller.CanPlay; --nFramesLeft ) {
				yield return new WaitForEndOfFrame();
			}
			if( animType == Type.WalkAway ) {
				while( !IsPlaying(animPlayer, Type.Idle) ) {
					yield return new WaitForEndOfFrame();
				}
			}
			// Transition
			if( animPlayer.isDeckAnimating || hasDeckAnim ) {
				animPlayer.StopDeckAnimation();
				controller.Play(animName);
			}
			else if( animType == Type.WalkIn ) {
				controller.Play(animName);
			}
			else {
				controller.CrossFade(animName);
			}
			// Stretch leg
			if( animPlayer.isFemale ) {
				AnimInfo legAnimInfo = GetAnimationInfo(Type.StretchLeg, 0);
				string legAnimName = legAnimInfo.GetAnimationName(animPlayer.isDealer);
				if( animType == Type.WalkIn  ||  animType == Type.WalkAway ) {
					animPlayer.animation.Stop(legAnimName);
					animPlayer.animation.Stop(legAnimInfo.GetAnimationName(!animPlayer.isDealer));
				}
				else if( !IsPlaying(animPlayer, Type.StretchLeg) ) {
					animPlayer.animation.Blend(legAnimName, 1.0f, 0.0f);
				}
			}
			// Queue up idle animation
			if( animType != Type.Idle  &&  animType != Type.WalkAway ) {
				AnimationState animState = controller[animName];
				if( animState != null ) {
					float length = animPlayer.animation[animName].length;
					if( IsInvoking("StartIdleAnimationInternal") ) CancelInvoke("StartIdleAnimationInternal");
					idleAnimPlayer = animPlayer;
					Invoke("StartIdleAnimationInternal", length);
				}
			}
			else if( IsInvoking("StartIdleAnimationInternal") )  {
				CancelInvoke("StartIdleAnimationInternal");
			}
			// Play deck animation if applicable
			if( hasDeckAnim ) { 
				animPlayer.PlayDeckAnimation(deckAnimName, restoreDeckAtEnd);
			}
		}
		else {
			CASDebug.LogWarning("Can't play '"+animName+"';  player has no avatar.");
		}
	}

	private void StartIdleAnimationInternal() {
		PlayAnimation(idleAnimPlayer, Type.Idle, 1.0f, -1);
	}

	private CASStackedPot pot;
	private float MoveChipsAnimationLengthSecs = 1.0f;
	private CASPlayer idleAnimPlayer;
	
	public void DealFirstFourCards(CASPlayer animPlayer, GameObject playerContainer, List<CASCard> playerCards, GameObject opponentContainer, List<CASCard> opponentCards, Vector3 startPos) {
		StartCoroutine( DealFirstFourCardsCo(animPlayer, playerContainer, playerCards, opponentContainer, opponentCards, startPos) );
	}
	private IEnumerator DealFirstFourCardsCo(CASPlayer animPlayer, GameObject playerContainer, List<CASCard> playerCards, GameObject opponentContainer, List<CASCard> opponentCards, Vector3 startPos) {
		Type type = Type.DealFirstFourCards;
		float timeCard1 = PlayerAnimations[type][0].Delay(animPlayer,0);
		float timeCard2 = PlayerAnimations[type][0].Delay(animPlayer,1);
		float timeCard3 = PlayerAnimations[type][0].Delay(animPlayer,2);
		float timeCard4 = PlayerAnimations[type][0].Delay(animPlayer,3);
		PlayAnimation(animPlayer, Type.DealFirstFourCards);
		yield return new WaitForSeconds(timeCard1);
		StartCoroutine( AnimateCard(playerContainer, playerCards[0], startPos, false) ); // Player
		yield return new WaitForSeconds(timeCard2);
		StartCoroutine( AnimateCard(opponentContainer, opponentCards[0], startPos, true) ); // Dealer
		yield return new WaitForSeconds(timeCard3);
		StartCoroutine( AnimateCard(playerContainer, playerCards[1], startPos, false) ); // Player
		yield return new WaitForSeconds(timeCard4);
		StartCoroutine( AnimateCard(opponentContainer, opponentCards[1], startPos, true) ); // Dealer
	}

	public void DealCardAnimation(CASPlayer animPlayer, Type which, GameObject container, CASCard card, Vector3 startPos, CASSound.Type sound=CASSound.Type.None, float delaySecs=0f) {
		isDealingCard = true;
		StartCoroutine( DealCardAnimationCo(animPlayer, which, container, card, startPos, sound, delaySecs) );
    }
    private IEnumerator DealCardAnimationCo(CASPlayer animPlayer, Type which, GameObject container, CASCard card, Vector3 startPos, CASSound.Type sound, float delaySecs) {
		if( delaySecs > 0 ) {
			yield return new WaitForSeconds( delaySecs );
		}
		
		bool toOpponent = false;
		float animateCardDelay = PlayerAnimations[which][0].Delay(animPlayer,0);

		if( which == Type.DealOneCardToDealer ) {
			toOpponent = true;
		}
		PlayAnimation(animPlayer, which);
		yield return new WaitForSeconds(animateCardDelay);
		StartCoroutine( AnimateCard(container, card, startPos, toOpponent, sound) );
    }

	
	private IEnumerator AnimateCard(GameObject container, CASCard card, Vector3 startPos, bool toOpponent, CASSound.Type afterSound=CASSound.Type.None) {

		CASSound.instance.Play(CASSound.Type.DealOneCard);

		GameObject cardObj = card.CardObject;

		// Reset the position of the card in the deck.
		cardObj.transform.parent = container.transform;

		Vector3 localStartPos = container.transform.InverseTransformPoint(startPos);

		TweenPosition posScript = TweenPosition.Begin(cardObj, CASSettings.TimeCardsAreInFlightSecs, card.endPosition);
		posScript.from = localStartPos;
		posScript.to = card.endPosition;
		posScript.delay = 0.0f;
		posScript.method = UITweener.Method.Linear;
		posScript.style = UITweener.Style.Once;
		posScript.enabled = true;

		if( toOpponent ) {
			Vector3 biggerScale = cardObj.transform.localScale * OpponentCardScaleFactor;

			TweenScale scaleScript = TweenScale.Begin(cardObj, CASSettings.TimeCardsAreInFlightSecs, biggerScale);
			scaleScript.delay = 0f;
			scaleScript.method = UITweener.Method.Linear;
			scaleScript.style = UITweener.Style.Once;
			scaleScript.enabled = true;
		}

		yield return new WaitForSeconds(CASSettings.TimeCardsAreInFlightSecs);

		if( afterSound != CASSound.Type.None ) {
			CASSound.instance.Play(afterSound);
		}
		
		if( CardAnimationDoneEvent != null ) {
			CardAnimationDoneEvent(container, card);
		}
		isDealingCard = false;
    }
    

	public void MoveChipsToOpponentBetArea(CASPlayer animPlayer, long betAmount, bool isAnte, BetView betView) {
		StartCoroutine( MoveChipsToOpponentBetAreaCo(animPlayer, betAmount, isAnte, betView) );
	}
    protected IEnumerator MoveChipsToOpponentBetAreaCo(CASPlayer animPlayer, long betAmount, bool isAnte, BetView betView) {
    	if( betAmount > 0 && (! isAnte) ) {
			Type type = Type.StackToBet;
			float removeChipsDelaySecs = PlayerAnimations[type][0].Delay(animPlayer,0);
			float delaySecs = PlayerAnimations[type][0].Delay(animPlayer,1);
			PlayAnimation(animPlayer, type);
			yield return new WaitForSeconds(removeChipsDelaySecs); // Chips should start moving away
			if( animPlayer.chipStackObject != null ) {
				animPlayer.chipStackObject.Update(animPlayer.money);
			}
			yield return new WaitForSeconds(delaySecs);
		}
		else if( isAnte ) {
			if( animPlayer.chipStackObject != null ) {
				animPlayer.chipStackObject.Update(animPlayer.money);
			}
		}
		betView.Show(true);
		betView.Update(betAmount, "");
	}

	public virtual void AddOpponentCalledChipsToPot(CASPlayer animPlayer, long betAmount, BetView betView) {
		StartCoroutine( AddOpponentCalledChipsToPotCo(animPlayer, betAmount, betView) );
    }
    protected virtual IEnumerator AddOpponentCalledChipsToPotCo(CASPlayer animPlayer, long betAmount, BetView betView) {
		Type type = Type.StackToPot;
		float removeChipsDelaySecs = PlayerAnimations[type][0].Delay(animPlayer,0);
		float delaySecs = PlayerAnimations[type][0].Delay(animPlayer,1);
		PlayAnimation(animPlayer, type);
		yield return new WaitForSeconds(removeChipsDelaySecs); // Chips should start moving away
		if( animPlayer.chipStackObject != null ) {
			animPlayer.chipStackObject.Update(animPlayer.money);
		}
		yield return new WaitForSeconds(delaySecs);
		betView.Update(betAmount, "");
		pot.AddChips(betView.TakeChips(), CASGameRole.Dealer, false, 0.7f);
    }

	public void MoveOpponentBetToPot(CASPlayer animPlayer, bool isAnte, BetView betView, float moveTimeSecs) {
		StartCoroutine( MoveOpponentBetToPotCo(animPlayer, isAnte, betView, moveTimeSecs) );
	}
	private IEnumerator MoveOpponentBetToPotCo(CASPlayer animPlayer, bool isAnte, BetView betView, float moveTimeSecs) {
		if( ! isAnte ) {
			List<CASChip> chips = betView.TakeChips();
			if( chips.Count > 0 ) {
				Type type = Type.BetToPot;
				AnimInfo info = PlayerAnimations[type][0];
				PlayAnimation(animPlayer, type);
				yield return new WaitForSeconds(info.Delay(animPlayer,0));
				for( int i=0; i<chips.Count; ++i ) {
					chips[i].ObjectRef.SetActive(false);
				}
				yield return new WaitForSeconds(info.Delay(animPlayer,1));
				pot.AddChips(chips, CASGameRole.Dealer, false, moveTimeSecs);
			} 
		}
		else {
			pot.AddChips(betView.TakeChips(), CASGameRole.Dealer, true, moveTimeSecs);
		}
	}

	public void MovePlayerBetToPot(CASPlayer animPlayer, bool isAnte, BetView betView, float moveTimeSecs) {
		pot.AddChips(betView.TakeChips(), CASGameRole.Player, true, moveTimeSecs);		
	}
	
	public delegate void ChipsToPlayersCallback();
	public void GivePlayerChips(CASPlayer animPlayer, Transform endPt, BetView playerBetView, BetView opponentBetView, ChipsToPlayersCallback callback) {
		StartCoroutine(GivePlayerChipsCo(animPlayer, endPt, playerBetView, opponentBetView, callback));
	}
	private IEnumerator GivePlayerChipsCo(CASPlayer animPlayer, Transform endPt, BetView playerBetView, BetView opponentBetView, ChipsToPlayersCallback callback) {
		// Chips to pot
		int nChipsToPot = 0;
		List<CASChip> playerChips = playerBetView.TakeChips();
		List<CASChip> opponentChips = opponentBetView.TakeChips();
		nChipsToPot += playerChips.Count + opponentChips.Count;
		if( nChipsToPot > 0 ) {
			const float chipsToPotSecs = 0.25f;
			pot.AddChips(playerChips, CASGameRole.Player, true, chipsToPotSecs);		
			pot.AddChips(opponentChips, CASGameRole.Player, true, chipsToPotSecs);		
			yield return new WaitForSeconds(chipsToPotSecs);
		}

		Type type = Type.PlayerCollectChips;
		float delaySecs = PlayerAnimations[type][0].Delay(animPlayer,0);
		yield return new WaitForSeconds(delaySecs);
		
		// Chips to player
		pot.MoveChips(endPt, MoveChipsAnimationLengthSecs);

		if( callback != null ) callback();
	}

	public void GiveOpponentChips(CASPlayer animPlayer, Transform endPt, BetView playerBetView, BetView opponentBetView, bool doPlayerAnimation, ChipsToPlayersCallback callback) {
		StartCoroutine( GiveOpponentChipsCo(animPlayer, endPt, playerBetView, opponentBetView, doPlayerAnimation, callback) );
    }
	private IEnumerator GiveOpponentChipsCo(CASPlayer animPlayer, Transform endPt, BetView playerBetView, BetView opponentBetView, bool doPlayerAnimation, ChipsToPlayersCallback callback) {
		// Move partial bets in
		pot.AddChips(playerBetView.TakeChips(), CASGameRole.Player, true, 0.25f);
		pot.AddChips(opponentBetView.TakeChips(), CASGameRole.Player, true, 0.25f);
		float chipStackDelaySecs = 1f;
		if( doPlayerAnimation ) {
			int idx = PlayAnimationInternal(animPlayer, Type.OpponentCollectChips).animIndex;
			float delaySecs = PlayerAnimations[Type.OpponentCollectChips][idx].Delay(animPlayer,0);
			chipStackDelaySecs = PlayerAnimations[Type.OpponentCollectChips][idx].Delay(animPlayer,1);
			yield return new WaitForSeconds(delaySecs);
		}
		pot.MoveChips(endPt, chipStackDelaySecs);
		yield return new WaitForSeconds(chipStackDelaySecs);
		if( callback != null ) callback();
	}

	public void ReturnEachPlayersChips(CASPlayer player, CASPlayer opponent, Transform playerEndPt, Transform opponentEndPt, bool doPlayerAnimation, ChipsToPlayersCallback callback) {
		StartCoroutine( ReturnEachPlayersChipsCo(player, opponent, playerEndPt, opponentEndPt, doPlayerAnimation, callback) );
    }
    public IEnumerator ReturnEachPlayersChipsCo(CASPlayer player, CASPlayer opponent, Transform playerEndPt, Transform opponentEndPt, bool doPlayerAnimation, ChipsToPlayersCallback callback) {
		if( doPlayerAnimation ) {
			int idx = PlayAnimationInternal(opponent, Type.PushCollectChips).animIndex;
			float delaySecs = PlayerAnimations[Type.PushCollectChips][idx].Delay(opponent,0);
			yield return new WaitForSeconds(delaySecs);
		}
		pot.MoveOpponentsChips(opponentEndPt, false, 2f);
		yield return new WaitForSeconds(0.25f);
		pot.MovePlayersChips(playerEndPt, true, 1.5f);
		if( callback != null ) callback();
	}

}
