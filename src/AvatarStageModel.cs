using System.Collections.Generic;

/// <summary>
/// The avatars loaded on the stage, by name.
/// </summary>
public class AvatarStageModel
{
	private static AvatarStageModel instance;

	private Dictionary<string, AvatarData> avatars = new Dictionary<string, AvatarData>();

	public static AvatarStageModel Instance()
	{
		if (instance == null)
		{
			instance = new AvatarStageModel();
		}
		return instance;
	}

	public void AddAvatar(string avatarName, AvatarData avatarData)
	{
		avatars[avatarName] = avatarData;
	}
}
