using UnityEngine;

/// <summary>
/// Kept across levels; its Update runs the calls ThreadScheduler queued from other threads.
/// </summary>
public class ThreadSchedulerHook : MonoBehaviour
{
	public static ThreadSchedulerHook instance;

	public static void Install()
	{
		if (instance != null)
		{
			return;
		}
		GameObject go = new GameObject("ThreadSchedulerHook");
		DontDestroyOnLoad(go);
		go.AddComponent<ThreadSchedulerHook>();
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Turns the hook back on if anything switched it off, so queued calls run again.
	/// </summary>
	public void Resume()
	{
		enabled = true;
	}

	void Update()
	{
		ThreadScheduler.RunInvocations();
	}
}
