public class ItemUtilsNew
{
	/// <summary>
	/// The store title of the item; the slug itself while the store catalogue is not loaded.
	/// </summary>
	public static string GetDuelItemNameBySlug(string slug)
	{
		if (UserContext.storeInfo == null)
		{
			return slug;
		}
		return UserContext.storeInfo.GetItemTitleBySlug(slug);
	}
}
