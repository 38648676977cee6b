/*
 * Gate that runs before the loading screen on Android builds whose data is split into an expansion
 * (OBB) file. Awake creates the loading scene at once when the binary is not split; otherwise it
 * starts downloading the main OBB if it is missing. Update polls each frame and hands over to the
 * loading scene once the device is not Android, has no external storage, or the main OBB exists.
 */
using System;
using UnityEngine;


public class ObbDownloaderControllor : MonoBehaviour
{
	[SerializeField]
	private GameObject kochava;

	void EnableLoadingScene()
	{
		UnityEngine.Object obj = Resources.Load("LoadingScene");
		if (obj == null) {
			obj = Resources.Load("Loading/LoadingScene");
		}

		GameObject loadingScene = Instantiate(obj) as GameObject;
		loadingScene.GetComponent<LoadingScene>().SetKochava(kochava);
		// Destroying this object stops the Update polling.
		GameObject.Destroy(this.gameObject);
	}

	void LoadObb()
	{
		if (!GooglePlayDownloader.RunningOnAndroid()) {
			Debug.Log("Use GooglePlayDownloader only on Android device!");
			return;
		}

		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath == null) {
			Debug.Log("External storage is not available!");
		} else {
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);

			// Paths are logged relative to the expansion directory.
			Debug.Log("Main = ..." + ((mainPath == null)?" NOT AVAILABLE":mainPath.Substring(expPath.Length)));
			Debug.Log("Patch = ..." + ((patchPath == null)?" NOT AVAILABLE":patchPath.Substring(expPath.Length)));
			
			if (mainPath == null) {
				GooglePlayDownloader.FetchOBB();
			}
		}
	}

	void Awake()
	{
		if (!Settings.splitBinaryApplication) {
			EnableLoadingScene();
		} else {
			LoadObb();
		}
	}

	void Update()
	{
		if (!GooglePlayDownloader.RunningOnAndroid()) {
			EnableLoadingScene();
			return;
		}

		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath == null) {
			EnableLoadingScene();
			return;
		}
		
		string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		if (mainPath != null) {
			EnableLoadingScene();
			return;
		}
	}

}
