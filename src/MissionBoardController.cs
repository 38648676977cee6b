/*
 * Renders the mission board from the Hashtable built by MissionBoard.PrepareData and animates
 * changes between two states of a mission. LoadData gives tables without an "update" key to the
 * base class. Otherwise it stores the table in data, because methods started through Invoke or
 * tween callbacks take no arguments and read it later. It then picks one path: no mission,
 * incoming, replace, or hint and progress followed by a boss-step, boss-caught or progress
 * animation.
 */
using System.Collections;
using UnityEngine;

public class MissionBoardController : SaloonMissionBoardController {
	public Texture[] MissionProgressHighlightTextures;

	/// <summary>
	/// Frames per second for the highlight sequence; each texture stays 1/framerate seconds, about
	/// 0.33 s at the default 3.
	/// </summary>
	public float MissionProgressHighlightFramerate = 3.0f;

	public bool MissionProgressHighlightPingpong = true;

	private Hashtable data;
	protected UITexture bossCaughtFence;
	protected UITexture missionProgressHighlight;
	protected UISprite nextPaperBg;

	/// <summary>
	/// The post is changed only when a mission exists; the UI references are found either way, as
	/// every LoadData resets them.
	/// </summary>
	public override void Awake () {
		base.Awake ();
		SaloonMissionBoard controller = GetComponent<SaloonMissionBoard> ();
		Mission currentMission = controller.GetMission ();
		if (currentMission != null) {
			ChangePost (currentMission.MissionType);
		}

		bossCaughtFence = this.transform.Find ("TextureBossCaughtFence").GetComponent<UITexture>();
		missionProgressHighlight = this.transform.Find ("TextureMissionProgressHighlight").GetComponent<UITexture>();
		nextPaperBg = this.transform.Find ("WaitingSpritePaperBg").GetComponent<UISprite>();
	}

	protected override void ResetLabelState() {
		base.ResetLabelState ();
		bossCaughtFence.gameObject.SetActive (false);
		nextPaperBg.gameObject.SetActive (false);
	}

	public override void LoadData (Hashtable newData) {
		if(newData.Contains("update") == false )
		{
			base.LoadData(newData);
			return;
		}

		data = newData;
		ResetLabelState ();
		// Checks run in this order and the first match returns, so a table with noMission ignores
		// every later flag.
		if(newData.Contains("noMission"))
		{
			UpdateNoMission(newData);
			return;
		}

		if(newData.Contains("activationTime"))
		{
			UpdateIncoming(newData);
			return;
		}

		if(newData.Contains("replaceMission"))
		{
			AnimateReplace();
			return;
		}

		UpdateHint(newData);
		UpdateProgress(newData);
		
		if(data.Contains("goToBossStep"))
		{
			hintText.color = COMPLETED_COLOR;		
			Invoke("AnimateUpdate",0.3f); 
			Invoke("AnimateToBoss",0.3f);
		}
		else if(data.Contains("caughtBoss"))
		{
			UpdateBoss(data);
			hintText.gameObject.SetActive(true);
			Invoke("AnimateBossCaught",0.3f); 
		}
		else if (data.Contains ("updateMission")) {
			StartCoroutine ("AnimateMissionProgressHighlight");
			Invoke ("AnimateUpdate", 0.0f);
		}
	}

	/// <summary>
	/// After a 0.6 s delay it plays the textures forward, then with ping-pong back from the
	/// second-to-last to the first. Example: 4 textures at 3 fps show 0,1,2,3,2,1,0, seven frames
	/// of about 0.33 s each, before the highlight is hidden.
	/// </summary>
	protected IEnumerator AnimateMissionProgressHighlight() {
		yield return new WaitForSeconds (0.6f);
		for (int i = 0; i < MissionProgressHighlightTextures.Length; ++i) {
			missionProgressHighlight.mainTexture = MissionProgressHighlightTextures[i];
			missionProgressHighlight.gameObject.SetActive(true);
			yield return new WaitForSeconds(1.0f / MissionProgressHighlightFramerate);
		}

		if (MissionProgressHighlightPingpong) {
			for (int i = MissionProgressHighlightTextures.Length-2; i >= 0; --i) {
				missionProgressHighlight.mainTexture = MissionProgressHighlightTextures[i];
				missionProgressHighlight.gameObject.SetActive(true);
				yield return new WaitForSeconds(1.0f / MissionProgressHighlightFramerate);
			}
		}
		missionProgressHighlight.gameObject.SetActive(false);
	}

	protected void AnimateUpdate()
	{
		Mission currentMission = GetMission();
		if(currentMission != null)
		{
			// Tweens the slider over one second from the last to the current fraction, e.g. 2/5 to
			// 3/5 moves 0.4 to 0.6; iTween calls tweenOnUpdateCallBack by name on each step.
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", (float)currentMission.LastCount / (float)currentMission.TotalCount,
				"to", (float)currentMission.CurrentCount / (float)currentMission.TotalCount,
				"time", 1f,
				"onupdatetarget",gameObject,
				"onupdate", "tweenOnUpdateCallBack",
				"easetype", iTween.EaseType.easeOutQuad
			));
		}
	}

	private void tweenOnUpdateCallBack ( float newValue ) {
		progress.sliderValue = newValue;
	}

	protected override void UpdateProgress(Hashtable newData)
	{
		// When updateMission is set the base update is skipped, and LoadData starts AnimateUpdate
		// to move the slider instead.
		if(newData.Contains("updateMission") == false)
		{
			base.UpdateProgress(newData);
		}

		Mission currentMission = GetMission();
		if(currentMission != null)
		{
			if (currentMission.MissionStepType == MissionStepType.BOSS)
			{
				progress.gameObject.SetActive(false);
				spriteUnKnowBossFace.gameObject.SetActive(false);
				hintText.gameObject.SetActive(false);
				SetBossImageUIState(true);
			}
			else
			{
				progress.gameObject.SetActive(true);
				spriteUnKnowBossFace.gameObject.SetActive(true);
				hintText.gameObject.SetActive(true);
				SetBossImageUIState(false);
			}
		}
	}
	
	protected override void UpdateIncoming(Hashtable data)
	{
		base.UpdateIncoming(data);
		//Hide the label because there's already an hour/minutes hour glass on the PIN		
		hurryBackground.gameObject.SetActive(false);
		hurryLabel.gameObject.SetActive(false);
	}

	protected void AnimateBossCaught()
	{
		TweenAlpha tweenAlpha = TweenAlpha.Begin(hintText.gameObject, 2.0f, 0f);

		TweenAlpha.Begin(progressBoss.gameObject, 2.0f, 0f);
		
		// The fence fades in only after the hint text fade ends; the progressBoss fade runs
		// alongside it with no callback.
		tweenAlpha.onFinished = OnAnimateBossCaught;		
	}

	protected void OnAnimateBossCaught (UITweener tween)
	{
		bossCaughtFence.alpha = 0;
		bossCaughtFence.gameObject.SetActive (true);
		TweenAlpha.Begin (bossCaughtFence.gameObject, 2.0f, 1f);
	}

	protected void ShowCaughtText (UITweener tween)
	{

	}

	protected void AnimateToBoss()
	{
		// LoadData invokes this 0.3 s after the hint turns to COMPLETED_COLOR, together with
		// AnimateUpdate.
		hintText.color = COMPLETED_COLOR;
		HNLocalizationUtils.SetUILabelText(progressBoss, data["progressBoss"].ToString());
		progressBoss.alpha=0;
		progressBoss.gameObject.SetActive(true);
		progress.gameObject.SetActive(false);
		TweenAlpha.Begin(progressBoss.gameObject, 0.5f, 1f);
		UpdateBossImage(data);
    }

	protected void AnimateReplace()
	{
		TweenAlpha tweenAlpha = TweenAlpha.Begin(gameObject, 0.75f, 0f);
		tweenAlpha.onFinished = ReplaceMission;
	}

	protected void ReplaceMission(UITweener tween)
	{
		// Calls base.LoadData because the stored table still has "update" and "replaceMission";
		// this class's LoadData would start another fade-out instead of showing the new mission.
		base.LoadData(data);
		TweenAlpha.Begin(gameObject, 0.75f, 1f);

	}
}
