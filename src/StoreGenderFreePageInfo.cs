using System.Collections.Generic;

/// <summary>
/// A store page as one gender sees it. genderName picks the category icons ("category-male-hat");
/// it is empty on pages that look the same for both genders.
/// </summary>
public class StoreGenderFreePageInfo
{
	public string name;
	public string genderName;
	public bool needCategories;
	public bool needColors;
	public List<StoreCategoryInfo> categories = new List<StoreCategoryInfo>();

	public StoreGenderFreePageInfo(string name, string genderName, bool needCategories, bool needColors)
	{
		this.name = name;
		this.genderName = genderName;
		this.needCategories = needCategories;
		this.needColors = needColors;
	}

	/// <summary>
	/// A page without categories has one unnamed category: no name finds it as an empty one does.
	/// </summary>
	public StoreCategoryInfo GetCategoryInfo(string categoryName)
	{
		return categories.Find(category => category.name == (categoryName ?? string.Empty));
	}
}
