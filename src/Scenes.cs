/// <summary>
/// Scene identifiers, numbered from 0 in declaration order.
/// </summary>
public enum Scenes
{
	PreSaloonScene,
	SaloonScene,
	HideoutScene
}
