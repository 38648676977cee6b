using System.Text;
using UnityEngine;

/// <summary>
/// An action button of the casino table. Its type decides what a tap does and the label it shows;
/// a second, top label shows an amount.
/// </summary>
public class CASGamePlayButton : MonoBehaviour
{
	public CASButtonType buttonType;
	public UILabel mainLabel;
	public UILabel topLabel;

	private bool isEnabled = true;
	private TweenScale highlightScript;

	/// <summary>
	/// A disabled button stays in place, greyed out, and takes no taps.
	/// </summary>
	public bool Enabled
	{
		get
		{
			return isEnabled;
		}
		set
		{
			isEnabled = value;
			UIButton button = GetComponent<UIButton>();
			if (button != null)
			{
				button.isEnabled = value;
			}
		}
	}

	public void SetTypeAndShow(CASButtonType type)
	{
		buttonType = type;
		HNLocalizationUtils.SetUILabelText(mainLabel, HNStrings.Get(TextKey(type)));
		HNLocalizationUtils.SetUILabelText(topLabel, string.Empty);
		Show();
	}

	/// <summary>
	/// An empty text leaves its label as it is, so the amount and the action can be changed apart.
	/// </summary>
	public void UpdateTexts(string mainText, string topText)
	{
		if (!string.IsNullOrEmpty(mainText))
		{
			HNLocalizationUtils.SetUILabelText(mainLabel, mainText);
		}
		if (!string.IsNullOrEmpty(topText))
		{
			HNLocalizationUtils.SetUILabelText(topLabel, topText);
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
		Enabled = true;
	}

	public void Hide()
	{
		CancelHighlight();
		Enabled = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Pulses the button until CancelHighlight; a running pulse is kept.
	/// </summary>
	public void Highlight()
	{
		if (highlightScript != null)
		{
			return;
		}
		highlightScript = TweenScale.Begin(gameObject, .5f, transform.localScale * 1.1f);
		highlightScript.style = UITweener.Style.PingPong;
		highlightScript.delay = 0f;
		highlightScript.enabled = true;
	}

	public void CancelHighlight()
	{
		if (highlightScript != null)
		{
			highlightScript.enabled = false;
			highlightScript.transform.localScale = highlightScript.from;
			Destroy(highlightScript);
			highlightScript = null;
		}
	}

	private static string TextKey(CASButtonType type)
	{
		StringBuilder key = new StringBuilder("CASINO");
		foreach (char c in type.ToString())
		{
			if (char.IsUpper(c))
			{
				key.Append('_');
			}
			key.Append(char.ToUpperInvariant(c));
		}
		return key.ToString();
	}
}
