using System.Collections;

/// <summary>
/// What a duel item does: Attributes hold the effect on its owner, SecondaryAttributes the effect
/// on the opponent (null when the item has none).
/// </summary>
public class ItemDescription
{
	public string Name { get; private set; }
	public string Slug { get; private set; }
	public bool Passive { get; private set; }
	public Hashtable Attributes { get; private set; }
	public Hashtable SecondaryAttributes { get; private set; }

	public ItemDescription(string name, string slug, string atlasSlug, bool passive, double applyInterval, Hashtable attributes, Hashtable secondaryAttributes)
	{
		Name = name;
		Slug = slug;
		Passive = passive;
		Attributes = attributes;
		SecondaryAttributes = secondaryAttributes;
	}
}
