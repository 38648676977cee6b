/// <summary>
/// The damage flash sprite of the hp bar, whose sprite name its UISpriteAnimation steps through.
/// </summary>
public class HpBarUISprite : UISprite
{
}
