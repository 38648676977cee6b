/*
 * Shows queued alert dialogs one at a time. While WAITING, Update takes the next AlertDialogData,
 * composes it and scales the dialog in; when that tween ends, the buttons are wired and enabled. A
 * click passes the button name, input text and context to the data's callback and scales the
 * dialog out, after which the state returns to WAITING for the next dialog. An empty queue
 * destroys this game object.
 */
using UnityEngine;

public class AlertDialogController : MonoBehaviour {

	public enum Status {
		WAITING,
		POPPING_OUT,
		ALERTING,
		POPPING_OFF
	}

	public AlertDialogComposer composer;

	public string slug { get; private set; }
	public Status state { get; private set; }
	
	// The game object which should be moved when pop in or pop off
	public GameObject tweenTarget;

	// tween that used when popping on or off
	private TweenScale tweenScale;

	private AlertDialogModule.ClickButtonDelegate callback;

	private object context;

	private AlertDialogModule.DialogPopOffCallback dialogPopOffCallback;

	private BoxCollider[] colliders;

	private string inputText;

	private Transform cancelButton;

	public void Update()
	{
		if (state == Status.WAITING) {
			if(!PumpAndUseData()){
				Destroy(gameObject);
				return ;
			}
			PopOut();
		}
	}

	// callback function for button event
	// called when the dialog button is clicked
	public void OnClick(GameObject src) 
	{
		// Clicks on the input field are ignored, so they don't close the dialog.
		if(src.name.StartsWith("Input")){
			return ;
		}

		// Colliders are disabled before the callback runs, so no further click reaches the dialog
		// while it pops off.
		ToggleClickable(false);

		GamePlayState.UpdateAction(src, GamePlayState.ACTION.CLICK);
		
		if(callback != null) {
			string btnName = string.Empty;
			// The button name is the object name without its prefix; for example, Button_OK gives
			// OK. Any other name gives an empty string.
			if(src.name.StartsWith("Button_")) {
				btnName = src.name.Replace("Button_", string.Empty);
			}else if(src.name.StartsWith("ImageButton_")) {
				btnName = src.name.Replace("ImageButton_", string.Empty);
			}

			UIInput input = gameObject.GetComponentInChildren<UIInput>();
			if(input != null) {
				inputText = input.gameObject.GetComponentInChildren<UILabel>().text;
			}
			
			callback(btnName, inputText, context);
		}

		PopOff();
	}
	
	public void OnCancelButton()
	{
		// Colliders are enabled only after the pop-out tween ends, so this does nothing while the
		// dialog scales in or out. Otherwise it acts as a click on the cancel button.
		if(cancelButton == null || !cancelButton.GetComponent<BoxCollider>().enabled) {
			return ;					
		}

		OnClick(cancelButton.gameObject);
	}

	public void OnSubmit(string inputString)
	{
		HNDebug.Log("AlertDialogController.OnSubmit >> " + inputString);
		inputText = inputString;
	}

	private void InitUIEventListener()
	{
		BoxCollider[] clickables = gameObject.GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider clickable in clickables) {
			UIEventListener.Get(clickable.gameObject).onClick = OnClick;
		}
	}

	private void PopOut()
	{
		if(tweenScale != null) {
			Destroy(tweenScale);
		}

		tweenScale = tweenTarget.AddComponent<TweenScale>();
		tweenScale.method = UITweener.Method.EaseOut;
		tweenScale.duration = 0.3f;
		tweenScale.from = Vector3.zero;
		tweenScale.to = Vector3.one;
		tweenScale.eventReceiver = gameObject;
		// The finish handler is named by a string, so renaming OnPopOutFinished stops the switch
		// to ALERTING.
		tweenScale.callWhenFinished = "OnPopOutFinished";

		state = Status.POPPING_OUT;

		Messenger.Broadcast("AlertDialogPopOutStart");
	}

	//called when dialog "pop out" animation finish.
	//the callback function name is defined in PopOut()
	public void OnPopOutFinished()
	{
		// Listeners are attached only now, after the layout exists, so every button that
		// ComposeLayout created routes its clicks to OnClick.
		InitUIEventListener();
		
		ToggleClickable(true);

		state = Status.ALERTING;
	}

	public void PopOff()
	{
		slug = string.Empty;

		AlertDialogModule.RemoveData();
		GamePlayState.OuterPopup();

		if (tweenScale != null) {
			Destroy(tweenScale);
		}

		ToggleClickable(false);
		
		tweenScale = tweenTarget.AddComponent<TweenScale>();
		tweenScale.method = UITweener.Method.EaseIn;
		tweenScale.duration = 0.3f;
		tweenScale.from = Vector3.one;
		tweenScale.to = Vector3.zero;
		tweenScale.eventReceiver = gameObject;
		tweenScale.callWhenFinished = "OnPopOffFinished";

		state = Status.POPPING_OFF;
	}
	
	public void OnPopOffFinished()
	{
		// Clearing the cached colliders makes the next ToggleClickable collect the colliders of
		// the next dialog's elements.
		colliders = null;
		
		if(dialogPopOffCallback != null) {
			dialogPopOffCallback();
		}

		// Back in WAITING, the next Update either shows the next queued dialog or destroys this
		// object.
		state = Status.WAITING;

		Messenger.Broadcast("AlertDialogPopOffEnd");
	}
	
	private bool PumpAndUseData()
	{
		AlertDialogData data = AlertDialogModule.GetNext();
		if(null == data) {
			return false;
		}

		slug = data.slug;

		// Colliders are collected after composing and disabled at once, so the new buttons stay
		// inert until the pop-out finishes.
		ComposeLayout(data);

		ToggleClickable(false);

		callback = data.callbackMethod;
		context = data.callbackContext;
		dialogPopOffCallback = data.dialogPopOffCallback;

		GamePlayState.EnterPopup (data);

		return true;
	}

	private void ToggleClickable(bool clickable)
	{
		if(colliders == null) {
			colliders = gameObject.GetComponentsInChildren<BoxCollider>();	
		}

		foreach(BoxCollider collider in colliders) {
			if(collider != null) {
				collider.enabled = clickable;
			}
		}
	}

	private void ComposeLayout(AlertDialogData data)
	{
		composer.Reset();
		colliders = null;

		// Segments whose elements are all skipped are dropped by the composer, such as the
		// tutorial segment when showTutorialGuy is false or the input segment when there is no
		// hint.
		composer.BeginVertical(30);
		composer.AddElement(ElementPrimitiveType.TITLE, data.title);
		if(!data.showTutorialGuy){
			composer.AddElement(ElementPrimitiveType.MESSAGE, data.message);
		}
		composer.EndVertical();	

		composer.BeginVertical(30);
		if(data.showTutorialGuy) {
			composer.AddElement(ElementPrimitiveType.TUTORIAL_GUY_MESSAGE, data.message);
		}
		composer.EndVertical();	

		composer.BeginVertical(30);
		composer.AddInputElement(data.inputHint, data.keyboardType, 
		                         new UIInput.OnSubmit(OnSubmit));
		composer.EndVertical();

		switch(data.buttonLayout) {
		case TDIALOG_STYLE.AUTO:
		case TDIALOG_STYLE.ONE_BUTTON:
		case TDIALOG_STYLE.LONG_BUTTONS:
			composer.BeginVertical(20);
			// With no titles at all, a single OK button is shown, and it also serves as the cancel
			// target.
			if(string.IsNullOrEmpty(data.cancelButtonTitle) && string.IsNullOrEmpty(data.confirmButtonTitle)) {
				cancelButton = composer.AddElement(ElementPrimitiveType.BUTTON, HNStrings.Get(HNString.OK));
			}else {
				if(data.slug == AlertDialogModule.BUY_SILVER_ITEM_USING_WAMPUM_SLUG){
					cancelButton = composer.AddElement(ElementPrimitiveType.WAMPUM_BUTTON, data.confirmButtonTitle, data.callbackContext);
				}else
				cancelButton = composer.AddElement(ElementPrimitiveType.BUTTON, data.confirmButtonTitle);
				// cancelButton ends up as the cancel button when that has a title, and as the
				// confirm button otherwise. For example, a confirm title of Buy with no cancel
				// title makes OnCancelButton click Buy.
				Transform cancel = composer.AddElement(ElementPrimitiveType.BUTTON, data.cancelButtonTitle);
				
				if(cancel != null) {
					cancelButton = cancel;
				} 
			}
			composer.EndVertical();
			break;
		case TDIALOG_STYLE.TWO_BUTTONS:
			// Confirm sits on the left and cancel on the right, in 240-wide cells; LEFT_RIGHT_SWAP
			// reverses that order.
			composer.BeginHorizontal(240);
			if(data.slug == AlertDialogModule.BUY_SILVER_ITEM_USING_WAMPUM_SLUG){
				composer.AddElement(ElementPrimitiveType.WAMPUM_BUTTON, data.confirmButtonTitle, data.callbackContext);
			}else
			composer.AddElement(ElementPrimitiveType.BUTTON, data.confirmButtonTitle);
			cancelButton = composer.AddElement(ElementPrimitiveType.BUTTON, data.cancelButtonTitle);
			composer.EndHorizontal();
			break;
		case TDIALOG_STYLE.LEFT_RIGHT_SWAP:
			composer.BeginHorizontal(240);
			cancelButton = composer.AddElement(ElementPrimitiveType.BUTTON, data.cancelButtonTitle);
			composer.AddElement(ElementPrimitiveType.BUTTON, data.confirmButtonTitle);
			composer.EndHorizontal();
			break;
		case TDIALOG_STYLE.NEWS: break;
		case TDIALOG_STYLE.NO_BUTTONS: break;
		default:
			break;
		}

		// Starts the composer's countdown to its layout pass.
		composer.Finish();
	}


}
