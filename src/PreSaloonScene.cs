/*
 * A bridge scene that shows a loading mask while the saloon level loads additively. On its first
 * Update it starts the async load. If a tapped notification targets the saloon, it also stores the
 * notification's action and data for the saloon to open. Later frames poll the load. Once the load
 * and every additive level are ready, it highlights a character, enables the saloon camera, hides
 * the mask and destroys itself.
 */
using UnityEngine;
using System.Collections;

internal class PreSaloonScene : HN3DScene
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	public static PreSaloonScene instance;

	private string lastLevel = string.Empty;

	public string LastLevel
	{
		get
		{
			return lastLevel;
		}
	}

	AsyncOperation saloonLoading = null;

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	public override void Start () {
	    LoadingMask.Instance.Show(true, true);
	}

	void OnLevelWasLoaded(int levelNum)
	{
		if(AppController.levelNames[levelNum] == Scenes.PreSaloonScene.ToString())
		{
			// Records the previous level only when the level just loaded is this scene.
			lastLevel = AppController.instance.lastLevel;
		}
	}

	public override void Update()
	{
		// The null check makes the load start and the notification handling run only once.
		if(saloonLoading == null)
		{
			saloonLoading = HNSceneManager.instance.LoadLevelAdditiveAsync(Scenes.SaloonScene.ToString());

			Hashtable data = HNToolsController.NotificationData;
			if (data != null)
			{
				APNS_TYPE type;
				string destScene, action;
				NotificationHandler.ExtractNavigationParameters(data, out type, out destScene, out action);
				LogSystem.LogClickedNotification(type);

				if (destScene == Scenes.SaloonScene.ToString())
				{
					SaloonScene.defaultOpenGUIPageName = action;
					SaloonScene.defaultOpenGUIPageData = data;
				}
			}
		}

		if (saloonLoading != null)
		{
		    bool isDone = saloonLoading.isDone;
            // If the load is done but the additive levels are not ready, neither branch runs and
            // the check repeats next frame.
            if (isDone && AppResourceManager.Instance.IsAllAdditiveLevelReady)
            {
                SceneFadingOut();
                LoadingMask.Instance.Hide();
            }
            else if (!isDone)
		    {
				AppResourceManager.Instance.EnsureEssentialFiles();
		    }
		}
	}

	bool IsSaloonReadyToShow()
	{
		if (SaloonScene.instance)
		{
			return SaloonScene.instance.IsAvatarsPrepared() && SaloonScene.instance.IsUIReady();
		}
		
		return false;
	}

	void SceneFadingOut()
	{
		SaloonCharacterManager.HighlightCharacter();

		if (SaloonScene.instance)
		{
			SaloonScene.instance.charactersRoot.SetCharactersLayer(0);
			SaloonScene.instance.mainCamera.enabled = true;
		}

		Destroy(gameObject);
	}
}
