/*
 * Puts up the escape button in a duel and, once it is pressed, sends the escape and stops the duel
 * scene. Open keeps only one button alive at a time through the static go field. Start picks the
 * button image: practice duels and players below the configured level share one image, and other
 * players get another. Presses arrive as "Run" events from the messenger. The button handles them
 * only while EnableBtn(true) has subscribed it, and the first accepted press disables and
 * unsubscribes it.
 */
using UnityEngine;

public class RunButton : HNBaseBehaviour
{
	/// <summary>
	/// Holds the instance created by the latest Open call, so that the next Open can destroy it
	/// first.
	/// </summary>
	public static GameObject go;

	public RunButtonController viewController;
	
	/// <summary>
	/// Is set on the first accepted press and never cleared in this class, so one instance sends at
	/// most one escape.
	/// </summary>
	bool isRunning;

	public UISprite backgroundSprit;
	
	private bool canRun = true;
	
	/// <summary>
	/// Tracks whether a listener is registered, so that OnDestroy only unsubscribes when needed.
	/// </summary>
	private bool isListening;
	
	public void Awake()
	{
		// The cast throws InvalidCastException if the attached HNViewController is not a
		// RunButtonController.
		viewController = (RunButtonController)gameObject.GetComponent<HNViewController>();
	}
	
	public void Start()
	{
		if(DuelManager.duelScene is PracticeDuelScene){
			HNLocalizationUtils.SetUISpriteImage(backgroundSprit,HNStrings.Get(HNString.CHAO_PAO));
		}else{
			// The level defaults to 10 when "punishRunLevel" is not configured. For example, a
			// level 12 player gets the limit image and a level 9 player gets the same image as
			// practice.
			bool limit = UserContext.instance.me.Level >= AppController.instance.GetIntConfig("punishRunLevel",10);
			if(limit){
				HNLocalizationUtils.SetUISpriteImage(backgroundSprit,HNStrings.Get(HNString.CHUAN_TAO_LIMIT));
			}else{
				HNLocalizationUtils.SetUISpriteImage(backgroundSprit,HNStrings.Get(HNString.CHAO_PAO));
			}
		}
	}
	
	public void AddEventListener()
	{
		Messenger.AddListener<string, bool> (MessengerEventType.UI_PRESS_EVENT, new Callback<string,bool>(HandleUIPressEvent));
		isListening = true;
	}
	
	public void RemoveEventListener()
	{
		Messenger.RemoveListener<string, bool> (MessengerEventType.UI_PRESS_EVENT, new Callback<string,bool>(HandleUIPressEvent));
		isListening = false;
	}
	
	public void OnDestroy()
	{
		if (isListening) {
			RemoveEventListener();
		}
	}
	
	public void HandleUIPressEvent (string eventName, bool isPressed) 
	{
		// Presses of other buttons, and releases of this one, are ignored.
		if (eventName != "Run") 
			return;
		
		if (isPressed) {
			OnRun ();
		} 
	}
	
	public void OnRun()
	{
		if (isRunning || !canRun)
			return;
		
		isRunning = true;	
		
		// Disabling comes first, which also removes the press listener, so repeated presses during
		// the escape are dropped.
		EnableBtn(false);
		
		DuelManager.duelScene.SendEscapeMessage();
		DuelManager.duelScene.Stop();
	}
	
	public void EnableBtn(bool enabled)
	{
		viewController.EnableBtn(enabled);
		
		canRun = enabled;
		
		if (enabled) {
			AddEventListener();		
		} else {
			RemoveEventListener();
		}
	}
	
	public bool HitBtn(Ray ray)
	{
		RaycastHit hit;	
		// Only the first collider hit counts, so anything in front of the button makes this return
		// false.
		if (Physics.Raycast (ray, out hit) && hit.transform.gameObject == viewController.btn.gameObject) {
			return true;
		} else {
			return false;
		}
	}

	public  static RunButton Open()
	{
		if (go != null) {
			GameObject.Destroy (go);
		}
		// Nothing in this class subscribes the new button, so it ignores presses until
		// EnableBtn(true) or AddEventListener is called.
		go = Instantiate (WWWResourceManager.Instance().GetNGUIPrefab ("DuelGui","Run")) as GameObject;
		return go.GetComponent<RunButton> ();		
	}
}
