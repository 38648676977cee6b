using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads one file under relativePath: the copy a content update downloaded to the persistent
/// folder when there is one, otherwise the copy shipped with the app. Subclasses name the file
/// for each place (ResFileWithTarget) and take the loaded data (OnFileLoaded); Update drives the
/// loading and Reset starts it again.
/// </summary>
public class FileLoader : MonoBehaviour
{
	public enum Target
	{
		Local,
		App
	}

	public string relativePath;

	private WWW www;
	private Target target = Target.Local;
	private bool finished;

	public static string AppResourceUrl(string relativePath, string name)
	{
		return "file://" + Path.Combine(Application.streamingAssetsPath, relativePath, name);
	}

	public static string LocalResourceUrl(string relativePath, string name)
	{
		string downloaded = Path.Combine(Application.persistentDataPath, relativePath, name);
		return File.Exists(downloaded) ? "file://" + downloaded : AppResourceUrl(relativePath, name);
	}

	public static IEnumerator ReadFileContext(string relativePath, string name, Action<string> callback, Action<string> errback)
	{
		WWW www = new WWW(LocalResourceUrl(relativePath, name));
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			if (callback != null)
			{
				callback(www.text);
			}
		}
		else if (errback != null)
		{
			errback(www.error);
		}
		www.Dispose();
	}

	public virtual void Update()
	{
		if (finished || relativePath == null)
		{
			return;
		}
		if (www == null)
		{
			string file = ResFileWithTarget(target);
			if (string.IsNullOrEmpty(file))
			{
				return;
			}
			if (target == Target.Local)
			{
				string downloaded = Path.Combine(Application.persistentDataPath, relativePath, file);
				if (!File.Exists(downloaded))
				{
					target = Target.App;
					return;
				}
				www = new WWW("file://" + downloaded);
			}
			else
			{
				www = new WWW(AppResourceUrl(relativePath, file));
			}
		}
		if (!www.isDone)
		{
			return;
		}
		if (string.IsNullOrEmpty(www.error))
		{
			finished = true;
			OnFileLoaded(www);
		}
		else if (target == Target.Local)
		{
			target = Target.App;
		}
		else
		{
			finished = true;
			HNDebug.Log(string.Format("[FileLoader] {0}: {1}", name, www.error));
		}
		www.Dispose();
		www = null;
	}

	public void Reset()
	{
		if (www != null)
		{
			www.Dispose();
			www = null;
		}
		target = Target.Local;
		finished = false;
	}

	protected virtual string ResFileWithTarget(Target newTarget)
	{
		return null;
	}

	protected virtual void OnFileLoaded(WWW loaded)
	{
	}
}
