// Stands in for UnityArabicSupport's ArabicFixer: real Arabic shaping is beyond a stand-in, so the
// text comes back as given.
namespace UnityArabicSupport
{
	public static class ArabicFixer
	{
		public static string Fix(string text)
		{
			return text;
		}
	}
}
