// Replacement for the NGUI toolkit (2.x), written from the game's callers: buttons, checkboxes, sliders,
// scroll bars, inputs, popup lists, event listeners and the UI camera's selection.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	Color mColor;
	bool colorRead;

	/// <summary>The target widget's colour when the button was first asked.</summary>
	public Color defaultColor
	{
		get
		{
			if (!colorRead)
			{
				colorRead = true;
				UIWidget w = Target.GetComponents<UIWidget>().FirstOrDefault();
				mColor = w != null ? w.color : Color.white;
			}
			return mColor;
		}
		set { colorRead = true; mColor = value; }
	}

	/// <summary>A button takes touches while its collider is on.</summary>
	public bool isEnabled
	{
		get { Collider c = GetComponents<Collider>().FirstOrDefault(); return c != null && c.enabled; }
		set { Collider c = GetComponents<Collider>().FirstOrDefault(); if (c != null) c.enabled = value; }
	}

	GameObject Target { get { return tweenTarget != null ? tweenTarget : gameObject; } }

	void Awake()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
	}
}

/// <summary>A click toggles it; a change goes to eventReceiver's functionName with the new state.</summary>
public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>As NGUI does at start, the receiver hears the state the checkbox starts in.</summary>
	void Start()
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}
}

/// <summary>A value from 0 to 1, snapped to numberOfSteps; a change sends OnSliderChange to this object.</summary>
public class UISlider : MonoBehaviour
{
	public int numberOfSteps;
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			if (v == mValue) return;
			mValue = v;
			SendMessage("OnSliderChange", mValue, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	public delegate void OnScrollBarChange(UIScrollBar sb);

	public OnScrollBarChange onChange;
	float mScroll;

	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mScroll) return;
			mScroll = v;
			if (onChange != null) onChange(this);
		}
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public string selection;
}

/// <summary>
/// A text field. Typed text shows in its label (the default text when empty); a submit calls onSubmit and
/// sends OnSubmit to this object, then lets go of the selection.
/// </summary>
public class UIInput : MonoBehaviour
{
	public enum KeyboardType { Default = 0, EmailAddress = 7 }

	public delegate void OnSubmit(string inputString);

	public UILabel label;
	public int maxChars;
	public KeyboardType type;
	public bool useLabelTextAtStart;
	public OnSubmit onSubmit;
	/// <summary>What the editor wired the input to: the object and the message that take the submitted text.</summary>
	[System.NonSerialized] public GameObject eventReceiver;
	[System.NonSerialized] public string functionName = "OnSubmit";
	string mText = "", mDefaultText;
	bool initialised;

	public string defaultText
	{
		get { Init(); return mDefaultText; }
		set { Init(); mDefaultText = value; UpdateLabel(); }
	}

	public string text
	{
		get { Init(); return mText; }
		set
		{
			Init();
			mText = value ?? "";
			if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);
			UpdateLabel();
		}
	}

	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (selected) UICamera.selectedObject = null;
		}
	}

	void Init()
	{
		if (initialised) return;
		initialised = true;
		if (label == null) label = GetComponentInChildren<UILabel>();
		mDefaultText = label != null ? label.text : "";
		if (useLabelTextAtStart) mText = mDefaultText;
	}

	void Start() { Init(); }

	void UpdateLabel()
	{
		if (label != null) label.text = mText.Length == 0 ? mDefaultText : mText;
	}

	/// <summary>What the return key does: onSubmit, then the message to the wired receiver (OnSubmit to itself unless wired), then deselection.</summary>
	internal void Submit()
	{
		string s = text;
		if (onSubmit != null) onSubmit(s);
		(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, s, SendMessageOptions.DontRequireReceiver);
		selected = false;
	}
}

/// <summary>Turns the touch messages that reach its object into delegate calls.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponents<UIEventListener>().FirstOrDefault() ?? go.AddComponent<UIEventListener>();
	}
}

public class UICamera : MonoBehaviour
{
	static GameObject mSelected;

	/// <summary>The object that has the focus; a change sends OnSelect(false) to the old one and OnSelect(true) to the new.</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			if (mSelected != null) mSelected.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			mSelected = value;
			if (mSelected != null) mSelected.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}
}
