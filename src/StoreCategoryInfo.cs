using System.Collections.Generic;

/// <summary>
/// A store category: its items in display groups, and the colours offered when needColors is set.
/// </summary>
public class StoreCategoryInfo
{
	public string name;
	public bool needColors;
	public List<List<StoreItemInfo>> items = new List<List<StoreItemInfo>>();
	public List<StoreColorInfo> colors = new List<StoreColorInfo>();

	public StoreCategoryInfo(string name, bool needColors)
	{
		this.name = name;
		this.needColors = needColors;
	}

	public StoreItemInfo GetItemInfo(string slug)
	{
		foreach (List<StoreItemInfo> group in items)
		{
			foreach (StoreItemInfo item in group)
			{
				if (item.slug == slug)
				{
					return item;
				}
			}
		}
		return null;
	}
}
