using UnityEngine;

/// <summary>
/// The gang chat screen.
/// </summary>
public class GangChatScene : HNNGUIScene
{
	public static GangChatScene Open(HNSceneManager.SCENE_TRANSITION transition, string[] guiAsset)
	{
		GameObject go = Instantiate(WWWResourceManager.Instance().GetNGUIPrefab(guiAsset, "GangChatScene")) as GameObject;
		GangChatScene scene = go.GetComponent<GangChatScene>();
		HNSceneManager.instance.PushScene(scene, transition);
		return scene;
	}

	public void OnEnable()
	{
		if (Settings.enableTestingTools && GetComponent<GangChatTool>() == null)
		{
			gameObject.AddComponent<GangChatTool>();
		}
	}

	public void OnBack()
	{
		Enable = false;
		HNSceneManager.instance.PopScene(this);
	}
}
