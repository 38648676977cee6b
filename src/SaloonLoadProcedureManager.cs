/*
 * Runs the start-up steps after the saloon scene is ready: a comic, then queued alerts, then the
 * daily surprise, then the account screen, and only then starts the saloon. Each Try method that
 * opens something returns true and switches the state, and Update polls only the states that wait
 * for that screen to close. State starts as PREPARING, the first enum member, and NORMAL ends all
 * work.
 */
using UnityEngine;

public class SaloonLoadProcedureManager : MonoBehaviour
{
	public enum State{
		PREPARING,
		COMICING,
		ALERTING,
		DAILYSURPRISING,
		NORMAL,
	}
	State state;
	
	public void Awake()
	{
		UserContext.instance.isLoginFinished = true;
	}
	
	public void Update()
	{
		switch(state)
		{
		case State.PREPARING:
			UpdatePreparing();
			break;
		case State.ALERTING:
			UpdateAlerting();
			break;
		case State.DAILYSURPRISING:
			UpdateDailySurprising();
			break;
		}
	}
	
	private void UpdatePreparing()
	{
		if(SaloonScene.instance && SaloonScene.instance.isSceneReadyToShow)
		{
			// While the account screen is open, preparation waits.
			if (AccountManageScene.instance!=null)
			{
				return;
			}
		
			if(TryToShowComic())
			{
				return;
			}

			if(TryToAlert())
			{
				return;
			}
			
			if(TryToShowDailySurprise())
			{
				return;
			}

			// This leaves the state PREPARING, so the check at the top of UpdatePreparing holds
			// the sequence while the account screen is open.
			if(TryToGoSSO())
			{
				return;
			}
			
			BeginSaloon();
		}
	}
	
	private void UpdateAlerting()
	{
		if(AlertDialogModule.Alerting)
		{
			return;
		}

		if(TryToShowDailySurprise())
		{
			return;
		}

		if(TryToGoSSO())
		{
			return;
		}
		
		BeginSaloon();
	}
	
	private void UpdateDailySurprising()
	{
		// Waits as long as the resource manager still reports the daily surprise GUI bundle.
		if(WWWResourceManager.Instance().HasGuiAssetBundle("DailySurpriseGui"))
		{
			return;
		}

		if(TryToGoSSO())
		{
			return;
		}
		
		BeginSaloon();
	}
	
	private void BeginSaloon()
	{
		if(SaloonScene.instance != null)
		{
			SaloonScene.instance.Begin();
		}
		if(SaloonSceneManager.GetSaloonSceneController() != null && SaloonScene.needPlayGuitarSound)
		{
			// Clearing the static flag plays the guitar sound only once until something sets it
			// again.
			SaloonScene.needPlayGuitarSound = false;
			SaloonAudioController.instance.PlayGuitarSound();
		}
		SaloonAudioController.instance.PlayStreetNoise();
		state = State.NORMAL;

	}

	private bool TryToAlert()
	{
		// check if there is a dialog need be shown now
		AlertDialogModule.Alert(UserContext.instance.dialogToShowInSaloon);
		// Cleared after showing, so the same dialog is not shown again on a later call.
		UserContext.instance.dialogToShowInSaloon = null;
		
		// try to alert something delayed by other scenario
		AlertDialogModule.PopupDelayedDialogs();
		
		if(AlertDialogModule.Alerting)
		{
			state = State.ALERTING;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Passed to the comic as its finish callback, so alerts follow once the comic ends.
	/// </summary>
	private void TryToAlertCallback(string param)
	{
		TryToAlert();
	}
	
	private bool TryToGoSSO()
	{
		if(UserContext.instance.saveCharacterInfo != null
            && UserContext.instance.saveCharacterInfo.Pop_up_ui
            && AccountUtils.HaveAnonymousSession() )
        {
            AccountManageScene.Open(AccountUtils.SITUATION.SHOW_SSO_FROM_SALOON);
            return true;
        }
		
        return false;
	}
	
	private bool TryToShowDailySurprise()
	{
		if(UserContext.instance.afterOnePlay && UserContext.instance.dailySurpriseItem != null)
		{
			DailySurpriseScene.Open(DailySurpriseScene.OpenScenario.Saloon);
			state = State.DAILYSURPRISING;
			return true;
		}
		
		return false;
	}
	
	private bool TryToShowComic()
	{
		if(UserContext.instance.dialogToShowInSaloon != null)
		{
			PAGE_TYPE page = PAGE_TYPE.NONE;
			
			switch(UserContext.instance.dialogToShowInSaloon.Slug)
			{
				// Only this slug opens a comic; any other dialog makes this return false and is
				// shown by TryToAlert instead.
				case "review-in-itune-first-time":
					LogSystem.LogTutorialStage(
						LogSystem.TUTORIAL_STAGE.TS07,
						LogSystem.TUTORIAL_SUBSTAGE.TSS11,
						LogSystem.TUTORIAL_ACTION.STA02,
						LogSystem.TUTORIAL_CLICK_TYPE.STC01,
						false);
					
					page = PAGE_TYPE.REVIEW_IN_ITUNE_FIRST_TIME;
					break;
			}
			
			if(page != PAGE_TYPE.NONE)
			{
				ComicScene.OpenScene(page, true, TryToAlertCallback); // OnComicDidFinished
				state = State.COMICING;
				return true;
			}
			else
			{
				return false;
			}
		}
		
		return false;
	}

}
