/// <summary>
/// Whether the content the levels loaded on top of the saloon need is in place, and starting
/// the content update that brings it when it is not.
/// </summary>
public class AppResourceManager
{
	private static AppResourceManager instance;

	public static AppResourceManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AppResourceManager();
			}
			return instance;
		}
	}

	public bool IsAllAdditiveLevelReady
	{
		get
		{
			return ResourceManager.ResourceUpdateDone(HNResourceDelegate.LABEL_BEFORE_SALOON)
				&& ResourceManager.ResourceUpdateDone(HNResourceDelegate.LABEL_IN_SALOON);
		}
	}

	public void EnsureEssentialFiles()
	{
		if (!IsAllAdditiveLevelReady && ResourceManager.GetState() == ResourceManager.Status.NOT_STARTED)
		{
			ResourceManager.BeginResourceUpdate();
		}
	}
}
