/// <summary>
/// A store page with its male and female variants; pages that do not differ pass the same variant
/// twice.
/// </summary>
public class StorePageInfo
{
	private StoreGenderFreePageInfo malePage;
	private StoreGenderFreePageInfo femalePage;

	public StorePageInfo(StoreGenderFreePageInfo malePage, StoreGenderFreePageInfo femalePage)
	{
		this.malePage = malePage;
		this.femalePage = femalePage;
	}

	public StoreGenderFreePageInfo GetGenderFreePageInfo(bool isFemale)
	{
		return isFemale ? femalePage : malePage;
	}
}
