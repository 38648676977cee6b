using UnityEngine;

/// <summary>
/// Sits on a label made in the editor. With staticContent, the label's editor text is a strings
/// key and is replaced by its text at Start; turn it off before Start for labels filled by code.
/// The display limits are applied by HNLocalizationUtils.SetUILabelText.
/// </summary>
public class HNLocalize : MonoBehaviour
{
	public bool staticContent = true;
	public bool changeFontAlongLanguage = true;
	public bool endWithApostrophe;
	public int maxDisplayLength;

	private string key;

	void Awake()
	{
		UILabel[] labels = GetComponents<UILabel>();
		key = labels.Length > 0 ? labels[0].text : null;
	}

	void Start()
	{
		UILabel[] labels = GetComponents<UILabel>();
		if (staticContent && labels.Length > 0 && !string.IsNullOrEmpty(key))
		{
			HNLocalizationUtils.SetUILabelText(labels[0], HNStrings.Get(key));
		}
	}
}
