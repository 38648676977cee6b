/*
 * Runs the main settings screen: sound, ambient sound, optional vibration, language, account,
 * credits, aiming controls and push notifications. Open picks the prefab by whether the device has
 * a vibrator. Start marks the player busy and fills the view controller, and SceneDidAppear wires
 * checkbox changes to the OnActivate and OnSelect handlers. Buttons that open another scene or
 * send a request disable this scene first. Setting changes apply at once, and sound values are
 * saved to PlayerPrefs; a language change takes effect only after the confirm dialog forces a
 * fresh sign-in.
 */
using UnityEngine;
using System.Collections;
using P31RestKit;

public class MainSettingsScene : HNNGUIScene
{
	static readonly string PREFAB_PATH = "MainSettingsVib" ;
	static readonly string PREFAB_PATH_NO_VIBRATION = "MainSettingsNoVib" ;
	
	public AudioClip gunCockHammerSound;
	
	public static void Open()
	{
		var path = HNToolsController.HasVibrator ? PREFAB_PATH : PREFAB_PATH_NO_VIBRATION; 
		var prefab = WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", path);
		var sceneObj = MonoBehaviour.Instantiate(prefab) as GameObject;

		var script = sceneObj.GetComponent<MainSettingsScene>();

		HNSceneManager.instance.PushScene(script, HNSceneManager.SCENE_TRANSITION.FROM_BOTTOM);
	}
	
	public override void Start () 
	{
		HNPlayerStateManager.MarkBusy();
		PrepareAndLoadData();
	}
	
	void PrepareAndLoadData()
	{
		Hashtable data = new Hashtable();
		// Any volume above zero counts as on; the toggles below store 1.0 or 0.0.
		data.Add("soundEffectsSetting", UserContext.instance.soundEffectsSetting > 0.0f);
		data.Add("ambientSoundsSetting", UserContext.instance.ambientSoundsSetting > 0.0f);
		
		data.Add("accountIdentifier", string.Empty);
		
		// A missing current language falls back to English, the name that UpdateLanguage checks
		// for.
		var currentLanguage = (Localization.instance.currentLanguage != null) ?  
			Localization.instance.currentLanguage : "English";
		data.Add("currentLanguage", currentLanguage);
		
		data.Add("hasVibrator", HNToolsController.HasVibrator);
		data.Add("vibrationEnabled", HNPlayerPrefsManager.VibrationEnabled);
		
		viewController.LoadData(data);
	}
	
	public void OnDestroy()
	{
		HNPlayerStateManager.UnmarkBusy();
		SocketsManager.instance.UnregisterMessageHandler(this);
	}
	
	public void OnCredits()
	{
		this.Enable = false;
		CreditsScene.Open();
	}
	
	public void OnAccount()
	{
		this.Enable = false;
		
		// An anonymous session goes straight to account management, while a signed-in account is
		// first asked to confirm logout.
		if (AccountUtils.HaveAnonymousSession()) 
		{
			AccountManageScene.Open(AccountUtils.SITUATION.LOGIN_SCENE);
		} 
		else { ShowAskLogoutAlert(); }
	}

	private void ShowAskLogoutAlert () 
	{
		AlertDialogModule.Alert(
			new AlertDialogData(null, LogoutAlertDialogCallback) 
			{ 
				title = HNStrings.Get(HNString.LOGOUT), 
				message = HNStrings.Get(HNString.LOGOUT_ACCOUNT),
            	cancelButtonTitle = HNStrings.Get(HNString.CANCEL),
            	confirmButtonTitle = HNStrings.Get(HNString.OK),
            	buttonLayout = TDIALOG_STYLE.TDIALOG_BUTTON_OK_CANCEL
			}
		);
	}
		
	public void OnGunAimingControls()
	{
		this.Enable = false;
		AimingCtrlSettingsScene.Open();
	}
	
	public void OnPushNotifications()
	{
		this.Enable = false;
		var msg = new GetAPNSettingsInfoMessage();
		SocketsManager.instance.Send(msg);
	}
	
	public void OnBack()
	{	
		this.Enable = false;
		HNSceneManager.instance.PopScene(this);
	}
	
	private void LogoutAlertDialogCallback( string identifier, string inputText, object context )
	{
		// Button identifiers are compared with the localized titles set in ShowAskLogoutAlert, so
		// both must use the same strings.
		if ( identifier == HNStrings.Get(HNString.OK) ) 
        {
			this.Enable = false;
			
			AppController.instance.PlayerLogOut();
			AccountManageScene.Open(AccountUtils.SITUATION.LOGIN_SCENE);
        }
        else if ( identifier == HNStrings.Get(HNString.CANCEL) ) 
        {
			this.Enable = true;
        }
	}
	
	
	// Socket
	public bool OnGetAPNSettingsInfoResponseMessage(GetAPNSettingsInfoResponseMessage msg)
	{
		// Opens the notification settings with the reply to the request sent by
		// OnPushNotifications.
		NotiSettingsScene.Open(msg);
		return true;
	}
	
	// CHECKBOX	
	
	public override void SceneDidAppear () 
	{
		base.SceneDidAppear ();
		MainSettingsViewController vc = viewController as MainSettingsViewController;
		vc.AddCheckboxesEventReceivers(this.gameObject);
	}

	public void OnActivateSoundEffect( bool active )
	{
		UserContext.instance.soundEffectsSetting = active ? 1.0f : 0.0f;
		AudioController.PlaySoundClip(gunCockHammerSound, this.gameObject, false /* not synchro */);
		// NGUI's own UI sound volume follows the same 1.0 or 0.0 value.
		NGUITools.soundVolume = UserContext.instance.soundEffectsSetting;
		
		PlayerPrefs.SetFloat( "SOUND_EFFECTS_VALUE_SETTING", UserContext.instance.soundEffectsSetting );
		PlayerPrefs.Save();
    } 
	
	public void OnActivateAmbientSound( bool active )
	{
		UserContext.instance.ambientSoundsSetting = active ? 1.0f : 0.0f;
        SaloonAudioController.instance.SetVolume( UserContext.instance.ambientSoundsSetting );
		
        PlayerPrefs.SetFloat( "SOUND_AMBIENT_SOUNDS_VALUE_SETTING", UserContext.instance.ambientSoundsSetting );
		PlayerPrefs.Save();
	}
	
	public void OnActivateVibrate(bool active)
	{
		HNPlayerPrefsManager.VibrationEnabled = active;
		
		if (active)
		{
			// The scene stays disabled until the prompt closes and OnActivateVibrateDialogHide
			// re-enables it; turning vibration off shows no prompt.
			Enable = false;
			AlertDialogModule.Alert(null, HNStrings.Get("ENABLE_VIBRATION_PROMPT"), 
				null, HNStrings.Get(HNString.OK), OnActivateVibrateDialogHide, null);
		}
	}
	
	void OnActivateVibrateDialogHide(string buttonId, string inputText, object context)
	{
		// Unity's null check is true once this scene has been destroyed, so a prompt that closes
		// after that does nothing.
		if (this == null) return;
		
		Enable = true;
	}
	
	public void OnSelectEnglish(bool active)
	{
		if (active) 
		{
			TryToSetLanguage("en");
		}
	}
	
	public void OnSelectArabic(bool active)
	{	
		if (active) 
		{
			TryToSetLanguage("ar");
		}
	}
	
	private void TryToSetLanguage(string newLangCode)
	{
		
		var currentLanguageCode = UserContext.GetUserLanguage();
		// Language codes are compared, e.g. en to en. If restoring the checkboxes on cancel
		// re-fires a select handler for the current language, this returns with no dialog.
		if (currentLanguageCode == newLangCode) return ;
		
		// The new code travels as the dialog context and comes back to OnClickDialogButton.
		AlertDialogModule.Alert(null, HNStrings.Get(HNString.LANGUAGE_CHANGE_TIP), 
			HNStrings.Get(HNString.CANCEL), HNStrings.Get(HNString.CONFIRM), OnClickDialogButton,
			newLangCode
		);
	}
	
	void OnClickDialogButton(string buttonId, string message, object context)
	{
		if (this == null) return;
		if (context == null) return;
		// Only a string context is accepted, which matches what TryToSetLanguage passes.
		if (context.GetType() != typeof(string)) return;
		
		var langCode = context as string;
		if (buttonId == HNStrings.Get(HNString.CANCEL))
		{
			// 如果取消的话，还原checkbox
			// 只能作出很奇怪的写法，但是用上clr1向下兼容的简易性优于可读性了
			(this.viewController as MainSettingsViewController).UpdateLanguage(
				Localization.instance.currentLanguage != null?
				Localization.instance.currentLanguage : "English");
		}
		else if (buttonId == HNStrings.Get(HNString.CONFIRM))
		{
			// 如果确认的话，回到登录界面，按新语言重新登录
			UserContext.SetUserLanguage(langCode);
			AppController.instance.ForceAppToReSignInFromStart();
		}
	}
}
