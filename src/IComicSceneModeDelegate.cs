/// <summary>
/// Implemented by the comic scene, whose normal and animated modes it serves.
/// </summary>
public interface IComicSceneModeDelegate
{
}
