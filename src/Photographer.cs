/// <summary>
/// Takes photos of avatars; each PhotoCandidate carries the callback for its photo.
/// </summary>
public class Photographer
{
	public delegate void OnPhotoTaken(long characterId, string photoFilePath);
}
