/// <summary>
/// Names the three animation states an avatar can be set to.
/// </summary>
public enum AvatarAnimState
{
	Idle,
	Sit,
	Random
}
