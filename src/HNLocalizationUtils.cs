using UnityEngine;

/// <summary>
/// The player's language and the localized texts and images of labels and sprites.
/// </summary>
public static class HNLocalizationUtils
{
	public const string ENGLISH = "English";
	public const string ARABIC = "Arabic";

	/// <summary>
	/// Applies the language the player chose (UserContext.GetUserLanguage) and loads its texts.
	/// </summary>
	public static void InitLanguage()
	{
		string languageCode = UserContext.GetUserLanguage();
		Localization.instance.currentLanguage = languageCode == "ar" ? ARABIC : ENGLISH;
		HNStrings.Load(languageCode);
	}

	public static string GetCurrentLanguage()
	{
		return Localization.instance.currentLanguage;
	}

	/// <summary>
	/// A label with an HNLocalize limit keeps at most maxDisplayLength characters, ending in "..."
	/// when endWithApostrophe is set and the text was cut.
	/// </summary>
	public static void SetUILabelText(UILabel label, string text)
	{
		if (label == null)
		{
			return;
		}
		text = text ?? string.Empty;
		HNLocalize[] localizers = label.GetComponents<HNLocalize>();
		if (localizers.Length > 0 && localizers[0].maxDisplayLength > 0 && text.Length > localizers[0].maxDisplayLength)
		{
			text = text.Substring(0, localizers[0].maxDisplayLength) + (localizers[0].endWithApostrophe ? "..." : string.Empty);
		}
		label.text = text;
	}

	public static void SetUISpriteImage(UISprite sprite, string imageName)
	{
		if (sprite == null)
		{
			return;
		}
		sprite.spriteName = imageName;
	}
}
