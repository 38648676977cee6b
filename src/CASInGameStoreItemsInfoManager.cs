/*
 * Loads static store item data from local XML. items.xml lists categories and item slugs with name
 * keys, and a per-language item_strings file maps those keys to display names. Loading runs as a
 * chain of callbacks: Start reads items.xml, its callback reads the strings file for the current
 * language (falling back to English if that read fails), and the strings callback parses both
 * documents into the category list and slug maps, then drops the XML. hasData turns true only once
 * all three collections are filled, and the items manager waits on it before merging server data.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// This script hosts all item information (slug, name, price, etc) used by the in-game store.
/// Item information is loaded from local items.xml and will be combined with the inventory info (duration, time left etc)
/// received from the server when in game.
/// </summary>
public struct CASInGameStoreItemInfo
{
    /// <summary>
    /// Built by the items manager from local names plus server price and duration.
    /// </summary>
    public string slug;
    public string name;
    public string categoryName;

    public int duration; //in seconds
    public int price;

    private static string iconNamePrefix = "casino_store_";
    /// <summary>
    /// For example, slug "hat" gives "casino_store_hat.png"; an empty slug gives an empty string.
    /// </summary>
    public string iconName
    {
        get
        {
            if (string.IsNullOrEmpty(slug))
            {
                return string.Empty;
            }

            return iconNamePrefix + slug + ".png";
        }
    }

    /// <summary>
    /// For example, slug "hat" gives "hat_prefab"; an empty slug gives an empty string.
    /// </summary>
    public string prefabName
    {
        get
        {
            if (string.IsNullOrEmpty(slug))
            {
                return string.Empty;
            }

            return slug + "_prefab";
        }
    }
}

public class CASInGameStoreItemsInfoManager : MonoBehaviour
{
    private XmlDocument itemsXml;
    private XmlDocument itemsStringXml;

    private List<string> categoryNames = new List<string>();
    private Dictionary<string, string> itemSlugToNameMap = new Dictionary<string, string>();
    private Dictionary<string, string> itemSlugToCategory = new Dictionary<string, string>();

    private static readonly string xmlFilePath = "Casino/StoreItems";
    private static readonly string xmlFileName = "items.xml";

    /// <summary>
    /// All three must be non-empty. If no item name matches a string key, the name map stays empty
    /// and hasData stays false.
    /// </summary>
    public bool hasData
    {
        get
        {
            return categoryNames.Count > 0 && itemSlugToNameMap.Count > 0 && itemSlugToCategory.Count > 0;
        }
    }

    private static CASInGameStoreItemsInfoManager _instance;
    /// <summary>
    /// Lazy singleton: finds an existing component in the scene or creates a new GameObject holding
    /// one.
    /// </summary>
    public static CASInGameStoreItemsInfoManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(CASInGameStoreItemsInfoManager)) as CASInGameStoreItemsInfoManager;
                if (_instance == null)
                {
                    var go = new GameObject("InGameStoreItemsInfoManager");
                    _instance = go.AddComponent<CASInGameStoreItemsInfoManager>();
                }
            }
            return _instance;
        }
    }

    void Start()
    {
        LoadItemsXml();
    }

    private void LoadItemsXml()
    {
        StartCoroutine(FileLoader.ReadFileContext(xmlFilePath, xmlFileName, ReadItemsXmlCallback, ReadItemsXmlErrback));
    }

    private void ReadItemsXmlCallback(string xmlContent)
    {
        itemsXml = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the file are not fetched
        // while parsing.
        itemsXml.XmlResolver = null;
        itemsXml.LoadXml(xmlContent);
        
        string language = HNLocalizationUtils.GetCurrentLanguage();
        // For example, language "French" requests "item_strings_French.xml" from the same folder.
        string stringsXmlFileName = string.Format("item_strings_{0}.xml", language);
        StartCoroutine(FileLoader.ReadFileContext(xmlFilePath, stringsXmlFileName, ReadItemStringsXmlCallback, ReadItemStringsXmlErrback));
    }

    private void ReadItemStringsXmlCallback(string xmlContent)
    {
        itemsStringXml = new XmlDocument();
        itemsStringXml.XmlResolver = null;
        itemsStringXml.LoadXml(xmlContent);

        Dictionary<string, string> itemStringsMap = ParseItemsStringXml();
        ParseItemsXml(itemStringsMap);
    }

    private void ReadItemsXmlErrback(string error)
    {
        CASDebug.Log("Unexpected error when reading items.xml: " + error);
    }

    private void ReadItemStringsXmlErrback(string error)
    {
        if (HNLocalizationUtils.GetCurrentLanguage() != "English")
        {
            // Retries with the English file and passes no error callback for this retry. If
            // English was already the language, the error is only logged and hasData stays false.
            StartCoroutine(FileLoader.ReadFileContext(xmlFilePath, "item_strings_English.xml", ReadItemStringsXmlCallback, null));
        }
        else
        {
            CASDebug.Log("Unexpected error when reading items strings: " + error);
        }
    }

    private Dictionary<string, string> ParseItemsStringXml()
    {
        Dictionary<string, string> stringsMap = new Dictionary<string, string>();

        XmlNodeList childNodes = itemsStringXml.SelectNodes("item_strings/string");
        foreach(XmlNode node in childNodes)
        {
            // Strings missing a key or value are skipped, and a repeated key keeps its last value.
            if(node.Attributes["key"] == null || node.Attributes["value"] == null)
            {
                continue;
            }

            stringsMap[node.Attributes["key"].Value] = node.Attributes["value"].Value;
        }

        return stringsMap;
    }
    
    private void ParseItemsXml(Dictionary<string, string> itemStringsMap)
    {
        // Clearing first makes a re-parse replace the data rather than append to it.
        categoryNames.Clear();
        itemSlugToNameMap.Clear();
        itemSlugToCategory.Clear();

        XmlNodeList childNodes = itemsXml.SelectNodes("in_game_store_items/category");
        foreach (XmlNode node in childNodes)
        {
            // A category without a name is skipped together with all its items.
            if (node.Attributes["name"] == null)
            {
                continue;
            }

            string curCategoryName = node.Attributes["name"].Value;
            categoryNames.Add(curCategoryName);
            
            XmlNodeList items = node.SelectNodes("item");
            foreach(XmlNode item in items)
            {
                if(item.Attributes["slug"] == null || item.Attributes["name"] == null)
                {
                    continue;
                }

                string curItemSlug = item.Attributes["slug"].Value;
                // A slug listed under two categories ends up in the later one. Its name is mapped
                // only when the name key exists in the strings map, otherwise GetItemName returns
                // empty.
                itemSlugToCategory[curItemSlug] = curCategoryName;

                string curItemName = item.Attributes["name"].Value;
                if (itemStringsMap.ContainsKey(curItemName))
                {
                    itemSlugToNameMap[curItemSlug] = itemStringsMap[curItemName];
                }
            }
        }

        // Both XML documents are no longer needed once the maps are built.
        CleanUp();
    }

    private void CleanUp()
    {
        itemsXml = null;
        itemsStringXml = null;
    }

    public string GetItemName(string itemSlug)
    {
        if (itemSlugToNameMap.ContainsKey(itemSlug))
        {
            return itemSlugToNameMap[itemSlug];
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns category names, not sorted.
    /// </summary>
    public List<string> GetAllCategoriesInfo()
    {
        // Returns the internal list itself, so callers that change it change the manager's data;
        // returns null until loaded.
        if (hasData)
        {
            return categoryNames;
        }
        return null;
    }

    public string GetItemCategoryName(string itemSlug)
    {
        if (itemSlugToCategory.ContainsKey(itemSlug))
        {
            return itemSlugToCategory[itemSlug];
        }
        return string.Empty;
    }

    /// <summary>
    /// Only a naming rule, for example "Drinks" gives "Drinks_icon"; no check is made that such a
    /// sprite exists.
    /// </summary>
    public string GetCategoryIconSpriteName(string categoryName)
    {
        return categoryName + "_icon";
    }
}
