/*
 * Lazily created, scene-surviving singleton that broadcasts application pause and resume to
 * registered GameObjects. Each observer receives an "OnApplicationEnterBackground" message with
 * true on pause and false on resume.
 */
using System.Collections.Generic;
using UnityEngine;

public class HNDeviceMessage : MonoBehaviour
{
	private static HNDeviceMessage instance;
	private List<GameObject> observers = new List<GameObject>();

	public static HNDeviceMessage Instance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("HNDeviceMessage");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<HNDeviceMessage>();
		}
		return instance;
	}

	public void AddObserver(GameObject observer)
	{
		// Duplicate registrations are ignored, so each observer receives at most one message per
		// event.
		if (!observers.Contains(observer))
		{
			observers.Add(observer);
		}
	}

	public void DelObserver(GameObject observer)
	{
		observers.Remove(observer);
	}

	void OnApplicationPause(bool paused)
	{
		// Iterating over a copy lets observers add or remove themselves during the broadcast. The
		// null check skips GameObjects that were destroyed without unregistering.
		foreach (GameObject observer in observers.ToArray())
		{
			if (observer != null)
			{
				observer.SendMessage("OnApplicationEnterBackground", paused, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
