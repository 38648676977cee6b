/*
 * Static lookup tables for comic pages: page types map to lists of page names, page names map to
 * localized title and description keys, and named page lists map to frame sequences with their own
 * title and description keys. Each getter resolves a key through HNStrings.Get and returns an
 * empty string, or an empty list, when the table has no entry, so callers never see a missing-key
 * exception. ComicScene reads these tables when it opens a scene and each time it shows a page.
 */
using System.Collections.Generic;

public class ComicPages
{
    /// <summary>
    /// Each page type opens a one-page comic; FEATURES and ACTION have page names here but no
    /// entries in PAGE_TEXT or PAGE_TITLES, so their title and description come back empty.
    /// </summary>
    public static Dictionary<PAGE_TYPE, List<string>> PAGES = new Dictionary<PAGE_TYPE, List<string>>
    {
        { PAGE_TYPE.SHIT_LIST, new List<string>{ "shitlist" } },
        { PAGE_TYPE.STEAL, new List<string>{ "steal" } },
        { PAGE_TYPE.TELEGRAPH, new List<string>{ "telegraph" } },
        { PAGE_TYPE.REVIEW, new List<string>{ "review" } },
        { PAGE_TYPE.EXHAUSTED, new List<string>{ "exhausted" } },
        { PAGE_TYPE.FEATURES, new List<string>{ "features" } },
        { PAGE_TYPE.ACTION, new List<string>{ "action" } }
    };

    private static Dictionary<string, HNString> PAGE_TEXT = new Dictionary<string, HNString>()
    {
        { "shitlist", HNString.COMIC_SHITLIST_DESC },
        { "steal", HNString.COMIC_STEAL_DESC },
        { "telegraph", HNString.COMIC_TELEGRAPH_DESC },
        { "review", HNString.COMIC_REVIEW_DESC },
        { "exhausted", HNString.COMIC_EXHAUSTED_DESC }
    };

    private static Dictionary<string, HNString> PAGE_TITLES = new Dictionary<string, HNString>()
    {
        { "shitlist", HNString.COMIC_SHITLIST_TITLE },
        { "steal", HNString.COMIC_STEAL_TITLE },
        { "telegraph", HNString.COMIC_TELEGRAPH_TITLE },
        { "review", HNString.COMIC_REVIEW_TITLE },
        { "exhausted", HNString.COMIC_EXHAUSTED_TITLE }
    };

    /// <summary>
    /// Repeated names act as holds: ComicScene skips reloading a page whose name equals the
    /// previous one, so in HOLSTER the last frame stays up for six animation ticks, and in RELOAD
    /// the first frame stays for two and the last for four.
    /// </summary>
    private static Dictionary<PAGE_LIST, List<string>> PAGE_LISTS = new Dictionary<PAGE_LIST, List<string>>()
    {
        {
            PAGE_LIST.AIMING, new List<string>()
            {
                "aiming_1", "aiming_2", "aiming_3", "aiming_4", "aiming_5"
            }
        },
        {
            PAGE_LIST.HOLSTER, new List<string>()
            {
                "holster_1", "holster_2", "holster_3", "holster_4",
                "holster_4", "holster_4", "holster_4", "holster_4", "holster_4"
            }
        },
        {
            PAGE_LIST.RELOAD, new List<string>()
            {
                "reload_1", "reload_1", "reload_2", "reload_3",
                "reload_4", "reload_5", "reload_6", "reload_7", "reload_7", "reload_7", "reload_7"
            }
        }
    };

    private static Dictionary<PAGE_LIST, HNString> PAGE_LIST_TITLES = new Dictionary<PAGE_LIST, HNString>()
    {
        { PAGE_LIST.AIMING, HNString.COMIC_AIMING_TITLE },
        { PAGE_LIST.HOLSTER, HNString.COMIC_HOLSTER_TITLE },
        { PAGE_LIST.RELOAD, HNString.COMIC_RELOAD_TITLE }
    };

    private static Dictionary<PAGE_LIST, HNString> PAGE_LIST_DESCS = new Dictionary<PAGE_LIST, HNString>()
    {
        { PAGE_LIST.AIMING, HNString.COMIC_AIMING_DESC },
        { PAGE_LIST.HOLSTER, HNString.COMIC_HOLSTER_DESC },
        { PAGE_LIST.RELOAD, HNString.COMIC_RELOAD_DESC }
    };

    /// <summary>
    /// A name absent from PAGE_TEXT, such as "features", yields an empty string rather than an
    /// exception.
    /// </summary>
    public static string GetPageText(string pageName)
    {
        HNString resLanguageString;

        if (!PAGE_TEXT.TryGetValue(pageName, out resLanguageString))
        {
            return string.Empty;
        }

        return HNStrings.Get(resLanguageString);
    }

    public static string GetPageListText(PAGE_LIST pageList)
    {
        if (!PAGE_LIST_DESCS.ContainsKey(pageList))
        {
            return string.Empty;
        }

        return HNStrings.Get(PAGE_LIST_DESCS[pageList]);
    }

    public static string GetPageTitle(string pageName)
    {
        HNString resLanguageString;

        if (!PAGE_TITLES.TryGetValue(pageName, out resLanguageString))
        {
            return string.Empty;
        }

        return HNStrings.Get(resLanguageString);
    }

    public static string GetPageListTitle(PAGE_LIST pageList)
    {
        if (!PAGE_LIST_TITLES.ContainsKey(pageList))
        {
            return string.Empty;
        }

        return HNStrings.Get(PAGE_LIST_TITLES[pageList]);
    }

    /// <summary>
    /// Returns the stored list itself, not a copy; ComicScene copies it before appending frames, so
    /// the shared table is left unchanged.
    /// </summary>
    public static List<string> GetPageList(PAGE_LIST pageList)
    {
        if (!PAGE_LISTS.ContainsKey(pageList))
        {
            return new List<string>();
        }

        return PAGE_LISTS[pageList];
    }
}
