using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view half of a screen: it fills its widgets from a Hashtable and turns clicks and presses on
/// its colliders into Messenger UI events, which the enabled scene handles.
/// </summary>
public class HNViewController : HNBaseBehaviour
{
	/// <summary>
	/// The button held down, if any; a touch on another button meanwhile is ignored.
	/// </summary>
	[System.NonSerialized]
	public GameObject activeButton;

	protected bool shouldResponse = true;

	private readonly List<Collider> blockedColliders = new List<Collider>();

	/// <summary>
	/// False turns off its colliders that are on, and ignores clicks; true turns the same colliders
	/// on again.
	/// </summary>
	public bool ShouldResponse
	{
		get { return shouldResponse; }
		set
		{
			if (shouldResponse == value)
			{
				return;
			}
			shouldResponse = value;
			activeButton = null;
			if (!value)
			{
				foreach (BoxCollider collider in OwnColliders())
				{
					if (collider.enabled)
					{
						collider.enabled = false;
						blockedColliders.Add(collider);
					}
				}
			}
			else
			{
				foreach (Collider collider in blockedColliders)
				{
					if (collider != null)
					{
						collider.enabled = true;
					}
				}
				blockedColliders.Clear();
			}
		}
	}

	public virtual void Awake()
	{
		AddUIEventListeners();
	}

	public virtual void LoadData(Hashtable data)
	{
		StartCoroutine(LoadDataCo(data));
	}

	public virtual IEnumerator LoadDataCo(Hashtable data)
	{
		yield break;
	}

	/// <summary>
	/// Wires every active collider below that no nearer view controller owns; call it again after
	/// adding colliders.
	/// </summary>
	protected virtual void AddUIEventListeners()
	{
		foreach (BoxCollider collider in OwnColliders())
		{
			AddUIEventListenerForCollider(collider);
		}
		shouldResponse = true;
	}

	protected virtual void AddUIEventListenerForCollider(BoxCollider collider)
	{
		UIEventListener listener = UIEventListener.Get(collider.gameObject);
		listener.onClick = OnClickEvent;
		listener.onPress = OnPressEvent;
	}

	public virtual void OnClickEvent(GameObject go)
	{
		if (AcceptsTouch(go))
		{
			Messenger.Broadcast<string>(MessengerEventType.UI_EVENT, go.name);
		}
	}

	public virtual void OnClickWithObject(GameObject go)
	{
		if (AcceptsTouch(go))
		{
			Messenger.Broadcast<string, GameObject>(MessengerEventType.UI_EVENT_WITH_OBJECT, go.name, go);
		}
	}

	/// <summary>
	/// OnClickWithObject one frame later, after NGUI has finished with the touch.
	/// </summary>
	protected void OnClickWithObjectCor(GameObject go)
	{
		StartCoroutine(ClickWithObjectCo(go));
	}

	protected void OnPressEvent(GameObject go, bool isPressed)
	{
		if (!AcceptsTouch(go))
		{
			return;
		}
		activeButton = isPressed ? go : null;
		Messenger.Broadcast<string, bool>(MessengerEventType.UI_PRESS_EVENT, go.name, isPressed);
	}

	/// <summary>
	/// A locked button takes no touch and shows its "Lock" child, whose own collider reports the
	/// click as the event "Lock".
	/// </summary>
	protected void LockButton(UIButton button)
	{
		button.isEnabled = false;
		ShowLock(button.gameObject, true);
	}

	protected void LockButton(CustomUIButton button)
	{
		button.isEnabled = false;
		ShowLock(button.gameObject, true);
	}

	protected void LockButton(UICheckbox checkbox)
	{
		if (checkbox.collider != null)
		{
			checkbox.collider.enabled = false;
		}
		ShowLock(checkbox.gameObject, true);
	}

	protected void UnlockButton(UIButton button)
	{
		button.isEnabled = true;
		ShowLock(button.gameObject, false);
	}

	private void ShowLock(GameObject button, bool show)
	{
		Transform lockTransform = button.transform.Find("Lock");
		if (lockTransform != null)
		{
			lockTransform.gameObject.SetActive(show);
			if (show && lockTransform.collider is BoxCollider)
			{
				AddUIEventListenerForCollider((BoxCollider)lockTransform.collider);
			}
		}
	}

	private List<BoxCollider> OwnColliders()
	{
		List<BoxCollider> own = new List<BoxCollider>();
		foreach (BoxCollider collider in GetComponentsInChildren<BoxCollider>())
		{
			if (NGUITools.FindInParents<HNViewController>(collider.gameObject) == this)
			{
				own.Add(collider);
			}
		}
		return own;
	}

	private bool AcceptsTouch(GameObject go)
	{
		return shouldResponse && (activeButton == null || activeButton == go);
	}

	private IEnumerator ClickWithObjectCo(GameObject go)
	{
		yield return null;
		if (go != null)
		{
			OnClickWithObject(go);
		}
	}
}
