/// <summary>
/// Pairs a slug with a color string, both set once by the constructor.
/// </summary>
public class StoreColorInfo
{
	public string slug;
	public string color;

	public StoreColorInfo(string slug, string color)
	{
		this.slug = slug;
		this.color = color;
	}
}
