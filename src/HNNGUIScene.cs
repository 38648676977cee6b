using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// An NGUI screen. While it is enabled (the top of the stack) the clicks its view controller
/// broadcasts reach HandleUIEvent, which calls the scene's public method "On" + event name.
/// </summary>
public class HNNGUIScene : HNScene
{
	private static readonly string[] MY_DETAIL_TAB_GUI_ASSETS = { "SaloonGui", "DuelGui" };

	/// <summary>
	/// Keeps the scene when the stack grows past its limit and the oldest screens are popped.
	/// </summary>
	public bool bDisableAutoDeleted;

	/// <summary>
	/// The player's detail tab is opened over the scene when it first appears.
	/// </summary>
	public bool needMyDetailTab;

	protected HNNGUIiHud mMyDetailTab;

	protected Transform backButton;

	private HNViewController mViewController;

	private bool listening;

	public HNViewController viewController
	{
		get
		{
			if (mViewController == null)
			{
				mViewController = GetComponentInChildren<HNViewController>();
			}
			return mViewController;
		}
		set { mViewController = value; }
	}

	public override bool Enable
	{
		get { return isEnabled; }
		set
		{
			isEnabled = value;
			if (mMyDetailTab != null)
			{
				mMyDetailTab.Enable = value;
			}
			if (value && !listening)
			{
				listening = true;
				AddEventListener();
			}
			else if (!value && listening)
			{
				listening = false;
				RemoveEventListener();
			}
		}
	}

	/// <summary>
	/// A lone screen that nothing pushed (made by the level, not opened) puts itself on the stack a
	/// frame later, when its opener would have pushed it.
	/// </summary>
	/// <summary>
	/// A screen takes the server's answers to its requests through its On&lt;Message&gt; handlers, so it
	/// joins the message-handler chain until it closes or its level unloads.
	/// </summary>
	public override void Awake()
	{
		if (SocketsManager.instance != null)
		{
			SocketsManager.instance.RegisterMessageHandler(this);
		}
		if (HNSceneManager.instance != null && HNSceneManager.instance.currentScene == null)
		{
			// The level's own screen (its root object, named after the level) is on the stack before
			// its Start sends anything.
			if (transform.parent == null && name == Application.loadedLevelName)
			{
				HNSceneManager.instance.PushScene(this);
			}
			else
			{
				StartCoroutine(PushAsLevelScene());
			}
		}
	}

	private void LeaveHandlerChain()
	{
		if (SocketsManager.instance != null)
		{
			SocketsManager.instance.UnregisterMessageHandler(this);
		}
	}

	public override void SceneWillAppear()
	{
		base.SceneWillAppear();
		// A 3D scene switches the NGUI camera off while it shows alone; a screen shows through it.
		HNSceneManager.instance.SetNGUISceneCameraActive(true);
		if (needMyDetailTab && mMyDetailTab == null && HNSceneDelegates.openMyDetailTab != null)
		{
			mMyDetailTab = HNSceneDelegates.openMyDetailTab(true, MY_DETAIL_TAB_GUI_ASSETS);
			if (mMyDetailTab != null)
			{
				mMyDetailTab.transform.parent = TransformRef;
				mMyDetailTab.Enable = isEnabled;
			}
		}
	}

	/// <summary>
	/// A closing screen takes no more answers: the screen under it may ask again as it appears
	/// (the saloon's telegram poll), and its answer is that screen's.
	/// </summary>
	public override void SceneWillClose()
	{
		base.SceneWillClose();
		LeaveHandlerChain();
	}

	public override void SceneDidClose()
	{
		base.SceneDidClose();
		LeaveHandlerChain();
		Destroy(gameObject);
	}

	public override void OnLevelWillUnload()
	{
		base.OnLevelWillUnload();
		LeaveHandlerChain();
		Enable = false;
	}

	public virtual void AddEventListener()
	{
		Messenger.AddListener<string>(MessengerEventType.UI_EVENT, HandleUIEvent);
		Messenger.AddListener<string, GameObject>(MessengerEventType.UI_EVENT_WITH_OBJECT, HandleUIEventWithObject);
	}

	public virtual void RemoveEventListener()
	{
		Messenger.RemoveListener<string>(MessengerEventType.UI_EVENT, HandleUIEvent);
		Messenger.RemoveListener<string, GameObject>(MessengerEventType.UI_EVENT_WITH_OBJECT, HandleUIEventWithObject);
	}

	public virtual void HandleUIEvent(string eventName)
	{
		SendUIEvent(this, eventName, null);
	}

	public virtual void HandleUIEventWithObject(string eventName, GameObject sender)
	{
		SendUIEvent(this, eventName, sender);
	}

	private IEnumerator PushAsLevelScene()
	{
		yield return null;
		if (HNSceneManager.instance.currentScene == null)
		{
			HNSceneManager.instance.PushScene(this);
		}
	}

	/// <summary>
	/// Calls target's public "On" + eventName taking no argument, or taking the sender when there
	/// is one; a button named after its handler with a "Button" ending (the opponent detail's
	/// "ShitlistButton" for OnShitlist) calls that handler; an event with no such method is ignored.
	/// </summary>
	internal static void SendUIEvent(MonoBehaviour target, string eventName, GameObject sender)
	{
		MethodInfo[] methods = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance);
		string handler = "On" + eventName;
		if (eventName.EndsWith("Button") && !System.Array.Exists(methods, m => m.Name == handler))
		{
			handler = handler.Substring(0, handler.Length - "Button".Length);
		}
		foreach (MethodInfo method in methods)
		{
			if (method.Name != handler)
			{
				continue;
			}
			ParameterInfo[] parameters = method.GetParameters();
			if (parameters.Length == 0)
			{
				method.Invoke(target, null);
				return;
			}
			if (parameters.Length == 1 && sender != null && parameters[0].ParameterType.IsInstanceOfType(sender))
			{
				method.Invoke(target, new object[] { sender });
				return;
			}
		}
	}
}
