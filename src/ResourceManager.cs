using UnityEngine;

/// <summary>
/// Content updater. The content is what the app ships (and what a former update left in the
/// persistent folder); no file list comes from a server here, so an update has nothing to
/// download and is UP_TO_DATE as soon as it begins, and every label's content is in place.
/// </summary>
public class ResourceManager : MonoBehaviour
{
	public enum Status
	{
		NOT_STARTED,
		UP_TO_DATE,
		FAILED
	}

	private static ResourceManager instance;
	private static Status state = Status.NOT_STARTED;

	public IResourceManager managerDelegate;

	public static bool readyToDownload { get; private set; }

	void Awake()
	{
		instance = this;
	}

	public static void BeginResourceUpdate()
	{
		if (instance == null || instance.managerDelegate == null)
		{
			state = Status.FAILED;
			return;
		}
		if (instance.managerDelegate.IsAppUpdated)
		{
			instance.managerDelegate.AppUpdateDone();
		}
		readyToDownload = true;
		state = Status.UP_TO_DATE;
	}

	public static Status GetState()
	{
		return state;
	}

	public static bool HasSomethingToUpdate()
	{
		return false;
	}

	public static void GetFileCount(ref int totalFileCount, ref int currentFileCount)
	{
		totalFileCount = 0;
		currentFileCount = 0;
	}

	public static float GetFinishedResourcesRatio(string label)
	{
		return 1f;
	}

	public static bool ResourceUpdateDone(string label)
	{
		return true;
	}

	/// <summary>
	/// The address to load a shipped file from: its copy in the persistent folder when there is
	/// one, otherwise the one in the streaming assets.
	/// </summary>
	public static string GetNGUIFileInStreamingAssetsOrPersisten(string path)
	{
		return FileLoader.LocalResourceUrl(string.Empty, path);
	}
}
