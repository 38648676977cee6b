/*
 * Animates collected rewards. Play takes old and new totals for bounty, gold, wampum and mastery
 * points, spawns a particle burst sized by each gain, then plays the icon animations. Meanwhile
 * Update counts each displayed number from old to new over ANIM_TIMER seconds and pushes it to the
 * currency labels and progress bars, with each currency's counter kept in an AnimAttribute. With
 * the XP booster on and bounty gained, the bounty gain is shown in two halves, the second started
 * by xpBooster. Init must come before Play, since Update writes to the labels and bars it
 * supplies.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Per-currency counter: growthSpeed spreads the gain over the remaining growthTimer, and
/// displayingValue advances each frame until the timer runs out.
/// </summary>
class AnimAttribute
{
	public float growthTimer;
	public float growthSpeed;
	public int displayingValue;
	public int oldValue;
	public int currentValue;
	public Animation iconAnim;
	
	public AnimAttribute(float timer)
	{
		growthTimer = timer;
	}
	/// <summary>
	/// Returns the gain and sets the speed from the current timer; for example, 100 to 130 over 1.5
	/// s gives 20 per second. The timer therefore has to be positive when this is called.
	/// </summary>
	public int SetOldAndCurrentValue(int oldValue, int currentValue)
	{
		this.oldValue = oldValue;
		this.currentValue = currentValue;
		int delta = currentValue - oldValue;
		growthSpeed = delta/growthTimer;
		return delta;
	}
	public void UpdateDisplayingValue(float deltaTime)
	{
		// Rounding up advances small gains by at least one per frame: at 20 per second and 0.016 s
		// a frame, 0.32 becomes 1. The clamp keeps the value between old and current, which also
		// pulls a starting value of zero up to oldValue.
		int delta = Mathf.CeilToInt(growthSpeed*deltaTime);
		displayingValue += delta;
		displayingValue = Mathf.Clamp(displayingValue, oldValue, currentValue);
		growthTimer -= deltaTime;
	}
}

public class RewardAnimController : MonoBehaviour 
{
	// these values have to be in accord with those in the particle prefab
	public static readonly string PARTICLE_EFFECT_PREFAB = "Saloon/Reward/CollectingParticlePrefab";
	private static readonly string BOUNTY_PARTICLE_NAME = "BountyParticle";
	private static readonly string MISSION_BOUNTY_PARTICLE_NAME = "MissionBountyParticle";
	private static readonly string GOLD_PARTICLE_NAME = "GoldParticle";
	private static readonly string MISSION_GOLD_PARTICLE_NAME = "MissionGoldParticle";
	private static readonly string WAMPUM_PARTICLE_NAME = "WampumParticle";
	private static readonly string MASTERY_POINT_PARTICLE_NAME = "MasteryPointParticle";
	private static readonly string BOUNTY_ICON_PARTICLE_NAME = "BountyIconParticle";
	private static readonly string GOLD_ICON_PARTICLE_NAME = "GoldIconParticle";
	private static readonly string WAMPUM_ICON_PARTICLE_NAME = "WampumIconParticle";
	
	/// <summary>
	/// Set false by Play and true once all four counters have finished.
	/// </summary>
	public bool isFinished { get; private set; }
	private PlayerCurrency currencyLabels;
	private ProgressBar bountyProgressBar;
	private ProgressBar mpProgressBar;
	
	/// <summary>
	/// All four counters share the ANIM_TIMER duration; as a static field, it is initialized before
	/// these instance fields.
	/// </summary>
	private AnimAttribute goldAttr = new AnimAttribute(ANIM_TIMER);
	private AnimAttribute bountyAttr = new AnimAttribute(ANIM_TIMER);
	private AnimAttribute wampumAttr = new AnimAttribute(ANIM_TIMER);
	private AnimAttribute mpAttr = new AnimAttribute(ANIM_TIMER);

	/// <summary>
	/// Emission rate = A / duration × gain^B. With B at 0.5, a system emits about A × √gain
	/// particles per duration; for example, 100 gained gives about 10.
	/// </summary>
	private float emissionRateParamA = 1f;
	private float emissionRateParamB = 0.5f;

	/// <summary>
	/// Set by UpdateAnimStartPos; until then, the silver, XP and mastery-point particles keep their
	/// prefab positions.
	/// </summary>
	private bool hasStartPos = false;
	private Vector3 silverStartPos;
	private Vector3 xpStartPos;
	private Vector3 mpStartPos;

	/// <summary>
	/// Gates Update. It is set by Play and not cleared afterwards, so counters keep updating only
	/// while their timers are positive.
	/// </summary>
	private bool isPlayingGrowth = false;

	public AudioClip collectRewardSound;
	
	static float ANIM_TIMER = 1.5f;
	public float timeOffsetToPlayGrowth = 0.5f; // when flying reward icons stop on top of progressBar

	System.Action xpBoosterAnimation;
	
	/// <summary>
	/// Stores the labels, bars and icon animations that Play, PlayCo and Update write to.
	/// </summary>
	public void Init(PlayerCurrency currencyLabels, ProgressBar bountyProgressBar, ProgressBar mpProgressBar, Animation goldIconAnim /* silver */, Animation bountyIconAnim /* xp */, Animation wampumIconAnim /* diamond */, Animation masteryPointAnim /* mp */)
	{
		this.currencyLabels = currencyLabels;
		this.bountyProgressBar = bountyProgressBar;
		this.mpProgressBar = mpProgressBar;
		this.goldAttr.iconAnim = goldIconAnim;
		this.bountyAttr.iconAnim = bountyIconAnim;
		this.wampumAttr.iconAnim = wampumIconAnim;
		this.mpAttr.iconAnim = masteryPointAnim;
	}

	/// <summary>
	/// Positions are world-space; SetXYPos applies their x and y to the matching particle systems
	/// and keeps each system's own z.
	/// </summary>
	public void UpdateAnimStartPos(Vector3 silverPos, Vector3 xpPos, Vector3 mpPos)
	{
		silverStartPos = silverPos;
		xpStartPos = xpPos;
		mpStartPos = mpPos;
		hasStartPos = true;
	}
	
	/// <summary>
	/// With the XP booster active and a bounty gain, the first pass animates only half of it; for
	/// example, 100 to 140 first runs 100 to 120, and xpBooster then runs 120 to 140. Integer
	/// halving leaves an odd unit to the second pass.
	/// </summary>
	public IEnumerator Play(int oldBounty, int currentBounty, int oldGold, int currentGold,
                            int oldWampum, int currentWampum, int oldMasteryPoint, int currentMasteryPoint)
	{
		int delta = currentBounty - oldBounty;
		int new_bounty = currentBounty;
		if ( ((TPlayer)UserContext.instance.me).Xp_booster && delta > 0 )
		{
			new_bounty = currentBounty;
			currentBounty = oldBounty + delta/2;
		}
		
		isFinished = false;
		isPlayingGrowth = true;

		yield return StartCoroutine(PlayCo(oldBounty, currentBounty, oldGold, currentGold, oldWampum, currentWampum, oldMasteryPoint, currentMasteryPoint));
		if ( ((TPlayer)UserContext.instance.me).Xp_booster && delta > 0 )
		{
			// Starts the second pass once 0.6 s of the first bounty growth has passed (timer below
			// 0.9 s). The timer is then reset so xpBooster computes its speed over a full 1.5 s.
			while( bountyAttr.growthTimer >= ANIM_TIMER * 0.6f )
				yield return null;
			bountyAttr.growthTimer = ANIM_TIMER;
			yield return StartCoroutine(xpBooster(currentBounty, new_bounty));
		}
		
		// Waits for Update to run every counter's timer down.
		while (!(goldAttr.growthTimer <= 0f && bountyAttr.growthTimer <= 0f && wampumAttr.growthTimer <= 0f && mpAttr.growthTimer <= 0f)) {
			yield return null;
		}

		// for infer sequenctial playing for scene transition
		isFinished = true;
		
	}
	
	
	/// <summary>
	/// Sets each counter's range, spawns one particle burst for all gains, waits
	/// timeOffsetToPlayGrowth, then plays the collect sound and the icon animation of each currency
	/// that grew. Update starts counting as soon as the ranges are set, not after the wait. With no
	/// gains, it returns before any particles or sound.
	/// </summary>
	public IEnumerator PlayCo(int oldBounty, int currentBounty, int oldGold, int currentGold, 
	                          int oldWampum, int currentWampum, int oldMasteryPoint, int currentMasteryPoint)
	{
		int bountyCollected = bountyAttr.SetOldAndCurrentValue(oldBounty, currentBounty);
		int goldCollected = goldAttr.SetOldAndCurrentValue(oldGold, currentGold);
		int wampumCollected = wampumAttr.SetOldAndCurrentValue(oldWampum, currentWampum);
		int mpCollected = mpAttr.SetOldAndCurrentValue(oldMasteryPoint, currentMasteryPoint);
		
		HNDebug.Log(string.Format("[RewardAnimController Play] bountyCollected={0}, goldCollected={1}, wampumCollected={2}, masteryPointCollected={3}",
		                          bountyCollected, goldCollected, wampumCollected, mpCollected));
		
		if (bountyCollected == 0 && goldCollected == 0 && wampumCollected == 0 && mpCollected == 0) {
			yield break;
		}
		
		// wait until bounty animation finished
		// await for the reward animation starting (flying from the judge box to icon location)
			CreateParticles(bountyCollected, goldCollected, wampumCollected, mpCollected);
			// wait util the collcting animation on the progress bar start
			yield return new WaitForSeconds(timeOffsetToPlayGrowth);
		
		AudioController.PlaySoundClip(collectRewardSound, gameObject, true);
		
		if (bountyCollected > 0) {
			bountyAttr.iconAnim.Play();
		}
		if (goldCollected > 0) {
			goldAttr.iconAnim.Play();
		}
		if (wampumCollected > 0) {
			wampumAttr.iconAnim.Play();
		}
		if (mpCollected > 0) {
			mpAttr.iconAnim.Play();
		}
	}
	
	// play after the first bounty collection animation
	private IEnumerator xpBooster(int oldBounty, int currentBounty)
	{
		
		// Second pass for the booster half: only bounty gets particles, sound and an icon
		// animation, and its counter continues from where the first pass ended.
		int bountyCollected = bountyAttr.SetOldAndCurrentValue(oldBounty, currentBounty);
		CreateParticles(bountyCollected, 0, 0, 0);
		// wait util the collcting animation on the progress bar start
		yield return new WaitForSeconds(timeOffsetToPlayGrowth);
		AudioController.PlaySoundClip(collectRewardSound, gameObject, true);
		bountyAttr.iconAnim.Play();
		
		xpBoosterAnimation = null;
		yield break;
	}
	
	/// <summary>
	/// Spawns one particle prefab under this object and tunes its systems by name. Outside a
	/// MissionScene, the plain bounty and gold systems emit and the mission ones are muted; inside
	/// one, it is the reverse. Wampum and mastery-point systems emit in both. Icon systems keep
	/// their prefab rate and are muted only when their currency gained nothing.
	/// </summary>
	private void CreateParticles(int bountyCollected, int goldCollected, int wampumCollected, int masteryPointCollected)
	{
		
		GameObject particleGo = Instantiate(Resources.Load(PARTICLE_EFFECT_PREFAB)) as GameObject;
		particleGo.transform.parent = transform;
		particleGo.transform.localPosition = Vector3.zero;

		// set particle speed
		ParticleSystem[] particles = particleGo.GetComponentsInChildren<ParticleSystem>();

		if (particles != null) {	
			HNScene currentScene = HNSceneManager.instance.currentScene;
			bool isInMission = currentScene != null && (currentScene is MissionScene);
			for (int i=0; i < particles.Length; i++) {
				ParticleSystem ps = particles[i];
				if (ps.name == BOUNTY_PARTICLE_NAME) {
					if (isInMission == false) {
						// The rate scales with the square root of the gain; for example, 100
						// bounty on a 2 s system gives 1 / 2 × 10 = 5 per second.
						ps.emissionRate = emissionRateParamA/ps.duration * Mathf.Pow(bountyCollected,emissionRateParamB);
						if (hasStartPos) {
							SetXYPos(ps.transform, xpStartPos);
						}
					}
					else {
						ps.emissionRate = 0;
					}
				}
				else if (particles[i].name == MISSION_BOUNTY_PARTICLE_NAME) {
					if (isInMission) {
						ps.emissionRate = emissionRateParamA/ps.duration * Mathf.Pow(bountyCollected,emissionRateParamB);
					}
					else {
						ps.emissionRate = 0;
					}
				}
				else if (particles[i].name == GOLD_PARTICLE_NAME) {
					if (isInMission == false) {
						ps.emissionRate = emissionRateParamA/ps.duration * Mathf.Pow(goldCollected,emissionRateParamB);
						if (hasStartPos) {
							SetXYPos(ps.transform, silverStartPos);
						}
					}
					else {
						ps.emissionRate = 0;
					}

				}
				else if (particles[i].name == MISSION_GOLD_PARTICLE_NAME) {
					if (isInMission) {
						ps.emissionRate = emissionRateParamA/ps.duration * Mathf.Pow(goldCollected,emissionRateParamB);
					}
					else {
						ps.emissionRate = 0;
					}

				}
				else if (particles[i].name == WAMPUM_PARTICLE_NAME) {
					ps.emissionRate = emissionRateParamA/ps.duration * Mathf.Pow(wampumCollected,emissionRateParamB);
				}
				else if (ps.name == MASTERY_POINT_PARTICLE_NAME) {
					ps.emissionRate = emissionRateParamA/ps.duration * Mathf.Pow(masteryPointCollected,emissionRateParamB);
					if (hasStartPos) {
						SetXYPos(ps.transform, mpStartPos);
					}
				}
				else if (ps.name == BOUNTY_ICON_PARTICLE_NAME) {
					if (bountyCollected == 0) {
						ps.emissionRate = 0;
					}
				}
				else if (ps.name == GOLD_ICON_PARTICLE_NAME) {
					if (goldCollected == 0) {
						ps.emissionRate = 0;
					}
				}
				else if (ps.name == WAMPUM_ICON_PARTICLE_NAME) {
					if (wampumCollected == 0) {
						ps.emissionRate = 0;
					}
				}
			}
		}
	
	}
	
	/// <summary>
	/// Moves the transform to the target's world x and y while keeping its current z, so the
	/// particle's depth stays as in the prefab.
	/// </summary>
	void SetXYPos(Transform trans, Vector3 targetPos)
	{
		float z = trans.position.z;
		targetPos.z = z;
		trans.position = targetPos;
	}
	
	// Update is called once per frame
	public void Update () {
	
		// Counters tick only after Play; each one writes its value to its label or bar while its
		// timer is positive.
		if (isPlayingGrowth == false) {
			return;
		}
		float deltaTime = Time.deltaTime;	
		if (goldAttr.growthTimer > 0) {
			goldAttr.UpdateDisplayingValue(deltaTime);
			currencyLabels.SetSilverNumber(goldAttr.displayingValue);
		}
		
		if (bountyAttr.growthTimer > 0) {
			bountyAttr.UpdateDisplayingValue(deltaTime);
			// The bounty bar isn't moved for players at or above the configured maxLevel, which
			// defaults to 30.
			if (((TPlayer)UserContext.instance.me).Level < AppController.instance.GetIntConfig("maxLevel", 30)) {
				bountyProgressBar.SetProgress(bountyAttr.displayingValue);
			}
		}
		
		if (wampumAttr.growthTimer > 0) {
			wampumAttr.UpdateDisplayingValue(deltaTime);
			currencyLabels.SetWampumNumber(wampumAttr.displayingValue);
		}
		
		if (mpAttr.growthTimer > 0) {
			mpAttr.UpdateDisplayingValue(deltaTime);
			mpProgressBar.SetProgress(mpAttr.displayingValue);
		}

	}
	
	private void delayFinish()
	{
		isFinished = true;
	}
	
	public delegate void OnAnimFinished();
	


}
