/// <summary>
/// Rules that depend on the language: reading direction and how ranks are written.
/// </summary>
public class LanguageStrategyManager
{
	public static readonly LanguageStrategyManager instance = new LanguageStrategyManager();

	/// <summary>
	/// Arabic reads right to left; the other languages are left-aligned.
	/// </summary>
	public EReadDirection GetReadDirection(string language)
	{
		return language == HNLocalizationUtils.ARABIC ? EReadDirection.ERightToLeft : EReadDirection.Left;
	}

	/// <summary>
	/// English ranks get their suffix (1st, 2nd, 3rd, 11th, 22nd...); other languages write the
	/// number alone.
	/// </summary>
	public string NumberToOrdinal(ulong num)
	{
		if (HNLocalizationUtils.GetCurrentLanguage() != HNLocalizationUtils.ENGLISH)
		{
			return num.ToString();
		}
		string suffix = "th";
		if (num % 100 < 11 || num % 100 > 13)
		{
			switch (num % 10)
			{
				case 1: suffix = "st"; break;
				case 2: suffix = "nd"; break;
				case 3: suffix = "rd"; break;
			}
		}
		return num + suffix;
	}
}
