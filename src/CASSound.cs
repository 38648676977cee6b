using System;

using UnityEngine;

/// <summary>
/// Class to manage the sounds in the game.
/// <remarks>
/// NOTE: Add new sound here and assign the sound file to the object that this component is
///     attached to.
/// </remarks>
/// </summary>
public class CASSound : MonoBehaviour {
	// public, exported variables
    /// <summary>
    /// Volume of the background sound
    /// </summary>
    public readonly static float BackgroundVolume = 0.33f;
	
	/// <summary>
	/// Enumerate the sounds in the system.
	/// </summary>
	public enum Type {
		/// <summary>
		/// Each value has a matching case in getClip, so a new value needs its own case there as
		/// well as an AudioClip field.
		/// </summary>
		None								= 0,
		Background				= 1,
		BetSliderUpdated	= 2,
		PlayerChecks			= 3,
		PlayerBets				= 4,
		PlayerRaises			= 5,
		PlayerGoesAllIn		= 6,
		PlayerCalls				= 7,
		PlayerHits				= 8,
		PlayerStands			= 9,
		OpponentChecks		= 10,
		OpponentBets			= 11,
		OpponentRaises		= 12,
		OpponentCalls			= 13,
		OpponentHits			= 14,
		OpponentStands		= 15,
		ChipsToPot				= 16,
		RevealCards				= 17,
		Shuffle						= 18,
		DealOneCard				= 19,
        WinHand = 20,
        LoseHand = 21,
		PushHand					= 22,
		CollectChips			= 23,
		OpponentQuits			= 24,
		TimeRunningOut		= 25,
		PlayerTimeout			= 26,
		OpponentTimeout		= 27,
		PlayerRatting = PlayerTimeout,
		OpponentRatted = OpponentTimeout
	};

	/// <summary>
	/// Background sound clip
	/// </summary>
	public AudioClip backgroundSound;

	/// <summary>
	/// The bet slider was moved
	/// </summary>
	public AudioClip betSliderUpdatedSound;
	
	/// <summary>
	/// The chips to pot sound.
	/// </summary>
	public AudioClip chipsToPotSound;

	/// <summary>
	/// The collect chips sound.
	/// </summary>
	public AudioClip collectChipsSound;
	
	/// <summary>
	/// The deal one card sound.
	/// </summary>
	public AudioClip dealOneCardSound;

    /// <summary>
    /// The lose hand sound.
    /// </summary>
    public AudioClip loseHandSound;
	
	/// <summary>
	/// The opponent bets sound.
	/// </summary>
	public AudioClip opponentBetsSound;
	
	/// <summary>
	/// The opponent calls sound.
	/// </summary>
	public AudioClip opponentCallsSound;
	
	/// <summary>
	/// The opponent checks sound.
	/// </summary>
	public AudioClip opponentChecksSound;
	
	/// <summary>
	/// The opponent hits sound.
	/// </summary>
	public AudioClip opponentHitsSound;
	
	/// <summary>
	/// The opponent raises sound.
	/// </summary>
	public AudioClip opponentRaisesSound;
	
	/// <summary>
	/// The opponent stands sound.
	/// </summary>
	public AudioClip opponentStandsSound;

	/// <summary>
	/// The opponent quits sound.
	/// </summary>
	public AudioClip opponentQuitsSound;

	/// <summary>
	/// The player bets sound.
	/// </summary>
	public AudioClip playerBetsSound;
	
	/// <summary>
	/// The player calls sound.
	/// </summary>
	public AudioClip playerCallsSound;
	
	/// <summary>
	/// The player checks sound.
	/// </summary>
	public AudioClip playerChecksSound;
	
	/// <summary>
	/// The player hits sound.
	/// </summary>
	public AudioClip playerHitsSound;
	
	/// <summary>
	/// The player raises sound.
	/// </summary>
	public AudioClip playerRaisesSound;
	
	/// <summary>
	/// The player stands sound.
	/// </summary>
	public AudioClip playerStandsSound;
	
	/// <summary>
	/// The player goes all in sound.
	/// </summary>
	public AudioClip playerGoesAllInSound;
	
	/// <summary>
	/// The push hand sound.
	/// </summary>
	public AudioClip pushHandSound;
	
	/// <summary>
	/// The reveal cards sound.
	/// </summary>
	public AudioClip revealCardsSound;
	
	/// <summary>
	/// The shuffle cards sound.
	/// </summary>
	public AudioClip shuffleSound;

	/// <summary>
	/// The time running out sound.
	/// </summary>
	public AudioClip timeRunningOutSound;

	/// <summary>
	/// The player timeout sound.
	/// </summary>
	public AudioClip playerTimeoutSound;

	/// <summary>
	/// The opponent timeout sound.
	/// </summary>
	public AudioClip opponentTimeoutSound;

	/// <summary>
	/// you win sound.
	/// </summary>
	public AudioClip winHandSound;
	
	/// <summary>
	/// The instance of this class (singleton class)
	/// </summary>
	private static CASSound _instance;
	
	/// <summary>
	/// The audio component used to play background sound.
	/// </summary>
	private AudioSource backgroundSource;
	
	/// <summary>
	/// The audio component used to play animation-based sound. This scheme allows
	/// overlapping of sounds.
	/// </summary>
	private AudioSource[] animationSources = new AudioSource[2];

	/// <summary>
	/// Index of the last used animation audio source.
	/// </summary>
	private int lastAnimationSourceIdx;

	/// <summary>
	/// Singleton object accessor; finds and sets up the component on first use.
	/// </summary>
	public static CASSound instance {
		get {
			if (!_instance) {
				// A CASSound must exist in the scene. Unity treats a destroyed component as false
				// here, so after a scene change the accessor looks again and runs Create on the
				// new instance.
				_instance = (CASSound)FindObjectOfType(typeof(CASSound));
				_instance.Create();
			}
	
			return _instance;
		}
	}

	/// <summary>
	/// Create the component with initial settings.
	/// </summary>
	private void Create() {
		// background audio setup
		backgroundSource = gameObject.AddComponent<AudioSource>();
		backgroundSource.playOnAwake = false;
		backgroundSource.loop = true;
        // Volumes are read from the user settings only once, here. For example, an ambient setting
        // of 0.6 gives 0.33 * 0.6 = 0.198.
        backgroundSource.volume = BackgroundVolume * UserContext.instance.ambientSoundsSetting;
		
		// animation sound sources
		for (int i = 0; i < animationSources.Length; i++) {
			// Both slots get the same settings so that either one can play any effect.
			animationSources[i] = gameObject.AddComponent<AudioSource>();
			animationSources[i].playOnAwake = false;
			animationSources[i].loop = false;
			animationSources[i].volume = UserContext.instance.soundEffectsSetting;
		}
	}
	
	/// <summary>
	/// Ensures that the background music is playing.
	/// </summary>
	public void PlayBackground() {
		// With ambient sound at zero, no clip is assigned and nothing is started.
		if (UserContext.instance.ambientSoundsSetting <= 0.0f) {
			return;
		}
		
		backgroundSource.clip = backgroundSound;
		backgroundSource.Play();
	}
	
	/// <summary>
	/// Turn off the background sound.
	/// </summary>
	public void StopBackground() {
		if (UserContext.instance.ambientSoundsSetting <= 0.0f) {
			backgroundSource.Stop();
			return;
		}
		
		backgroundSource.Stop();
	}
	
	/// <summary>
	/// Play the sound in a free slot. If both slots are busy, the sound replaces the
	/// one in the slot not used last; otherwise it plays at the same time as the other.
	/// </summary>
	/// <param name="sound">
	/// The sound to play.
	/// </param>
	public void Play(Type sound) {
		// A zero effects setting silences every effect before any slot is touched.
		if (UserContext.instance.soundEffectsSetting <= 0.0f || sound == Type.None) {
			return;
		}
		
		AudioSource source = null;
		// Slot choice: a free slot 0 wins, then a free slot 1. If both are busy, the index
		// toggles, so the slot not picked last time is cut off. For example, if the last pick was
		// 1, slot 0 is replaced.
		if (animationSources[0].isPlaying) {
			// first audio slot used, try second
			if (animationSources[1].isPlaying) {
				// both slots used, alternate between them
				lastAnimationSourceIdx = (lastAnimationSourceIdx == 0) ? 1 : 0;
				source = animationSources[lastAnimationSourceIdx];
			} else {
				// only first slot used, use second
				source = animationSources[1];
				lastAnimationSourceIdx = 1;
			}
		} else {
			// first slot is free, use it
			source = animationSources[0];
			lastAnimationSourceIdx = 0;
		}
		
		// stop sound if it's playing
		source.Stop();

		// play the new sound
		source.clip = getClip(sound);
		// A Type with no case, or a clip left unassigned in the inspector, leaves the chosen slot
		// stopped and silent.
		if (source.clip == null) {
			return;
		}
		source.Play();
	}
	
	/// <summary>
	/// Stop the sound in both animation sound slots.
	/// </summary>
	/// <param name="sound">
	/// Sound.
	/// </param>
	public void Stop(Type sound) {
		// Slots are matched by clip reference. Any slot holding the same clip stops, whichever
		// Type started it.
		AudioClip clip = getClip(sound);
		
		if (animationSources[0].clip == clip) {
			animationSources[0].Stop();
		}
		
		if (animationSources[1].clip == clip) {
			animationSources[1].Stop();
		}
	}
	
	/// <summary>
	/// Returns null for Type.None and for any value without a case.
	/// </summary>
	private AudioClip getClip(Type sound) {
	    switch (sound) {
	    case Type.Background:					return backgroundSound;
	    case Type.BetSliderUpdated:		return betSliderUpdatedSound;
	    case Type.PlayerChecks:				return playerChecksSound;
	    case Type.PlayerBets:					return playerBetsSound;
	    case Type.PlayerRaises:				return playerRaisesSound;
	    case Type.PlayerGoesAllIn:		return playerGoesAllInSound;
	    case Type.PlayerCalls:				return playerCallsSound;
	    case Type.PlayerHits:					return playerHitsSound;
	    case Type.PlayerStands:				return playerStandsSound;
	    case Type.OpponentBets:				return opponentBetsSound;
	    case Type.OpponentChecks:			return opponentChecksSound;
	    case Type.OpponentRaises:			return opponentRaisesSound;
	    case Type.OpponentCalls:			return opponentCallsSound;
	    case Type.OpponentHits:				return opponentHitsSound;
	    case Type.OpponentStands:			return opponentStandsSound;
	    case Type.ChipsToPot:					return chipsToPotSound;
	    case Type.RevealCards:				return revealCardsSound;
	    case Type.Shuffle:						return shuffleSound;
	    case Type.DealOneCard:				return dealOneCardSound;
	    case Type.OpponentQuits:			return opponentQuitsSound;
	    case Type.WinHand:						return winHandSound;
	    case Type.LoseHand:						return loseHandSound;
	    case Type.PushHand:						return pushHandSound;
	    case Type.CollectChips:				return collectChipsSound;
	    case Type.TimeRunningOut:			return timeRunningOutSound;
	    case Type.PlayerTimeout:			return playerTimeoutSound;
	    case Type.OpponentTimeout:		return opponentTimeoutSound;
	    default:
	        return null;
	    }
	}
}
