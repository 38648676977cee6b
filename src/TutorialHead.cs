using UnityEngine;

/// <summary>
/// The tutorial guy's head with his speech; an empty text hides the speech.
/// </summary>
public class TutorialHead : HNBaseBehaviour
{
	[SerializeField] private UILabel label;

	public static TutorialHead Open()
	{
		GameObject go = Instantiate(Resources.Load("NGUI/TutorialHead")) as GameObject;
		return go.GetComponent<TutorialHead>();
	}

	public string DisplayedText
	{
		get { return Label.text; }
		set
		{
			HNLocalizationUtils.SetUILabelText(Label, value);
			Label.enabled = !string.IsNullOrEmpty(value);
		}
	}

	private UILabel Label
	{
		get
		{
			if (label == null)
			{
				label = GetComponentInChildren<UILabel>();
			}
			return label;
		}
	}
}
