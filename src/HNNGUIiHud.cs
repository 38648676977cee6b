/*
 * NGUI HUD base that subscribes to Messenger UI events while enabled and forwards each event, with
 * its optional sender, through HNNGUIScene.SendUIEvent. Awake subscribes if enabled, the Enable
 * setter toggles the subscription, and OnDestroy always unsubscribes. The listening flag keeps
 * registration to one at a time.
 */
using UnityEngine;

/// <summary>
/// An NGUI overlay kept beside the scenes (navigation bar, detail tab, masks). While enabled, the
/// UI events of its view controller call its public "On" + event name methods.
/// </summary>
public class HNNGUIiHud : HNBaseBehaviour
{
	public HNViewController viewController;

	protected bool isEnabled = true;

	private bool listening;

	public virtual bool Enable
	{
		get { return isEnabled; }
		set
		{
			isEnabled = value;
			Listen(value);
		}
	}

	public virtual void Awake()
	{
		// When no child controller exists, any viewController already assigned is kept.
		HNViewController found = GetComponentInChildren<HNViewController>();
		if (found != null)
		{
			viewController = found;
		}
		Listen(isEnabled);
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnDestroy()
	{
		Listen(false);
	}

	protected void OpenTelListScene()
	{
		// The delegate may be unassigned, in which case nothing opens.
		if (HNSceneDelegates.openTelegramListScene != null)
		{
			HNSceneDelegates.openTelegramListScene(HNSceneManager.SCENE_TRANSITION.FADE_BLACK, false);
		}
	}

	private void Listen(bool listen)
	{
		// Repeated calls with the same value are no-ops, which stops handlers from being added
		// twice or removed when they were never added.
		if (listen == listening)
		{
			return;
		}
		listening = listen;
		if (listen)
		{
			Messenger.AddListener<string>(MessengerEventType.UI_EVENT, HandleUIEvent);
			Messenger.AddListener<string, GameObject>(MessengerEventType.UI_EVENT_WITH_OBJECT, HandleUIEventWithObject);
		}
		else
		{
			Messenger.RemoveListener<string>(MessengerEventType.UI_EVENT, HandleUIEvent);
			Messenger.RemoveListener<string, GameObject>(MessengerEventType.UI_EVENT_WITH_OBJECT, HandleUIEventWithObject);
		}
	}

	private void HandleUIEvent(string eventName)
	{
		HNNGUIScene.SendUIEvent(this, eventName, null);
	}

	private void HandleUIEventWithObject(string eventName, GameObject sender)
	{
		HNNGUIScene.SendUIEvent(this, eventName, sender);
	}
}
