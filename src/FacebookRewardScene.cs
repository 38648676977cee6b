/*
 * Full-screen scene listing Facebook invite rewards by level. Open loads and pushes it with the
 * level-to-reward map. The map must be set before the scene appears, because SceneWillAppear hands
 * it to FacebookRewardSceneViewController.UpdateContent. The player is marked busy from Start
 * until the scene is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FacebookRewardScene : HNNGUIScene
{
	public Dictionary<int, FBInviteRewardInfo> levelToRewardInfo
	{
		get;
		set;
	}

    public override void Start()
    {
        // Paired with UnmarkBusy in OnDestroy.
        HNPlayerStateManager.MarkBusy();
    }

    private void OnDestroy()
    {
        HNPlayerStateManager.UnmarkBusy();
    }

    public void OnBack()
	{
		HNSceneManager.instance.PopScene(this);
	}

    public override void SceneWillAppear()
    {
        (this.viewController as FacebookRewardSceneViewController).UpdateContent(this.levelToRewardInfo);
    }
	
	public static FacebookRewardScene Open(Dictionary<int, FBInviteRewardInfo> levelToRewardInfo)
	{
		// Prefab = "FacebookRewardDetailScene"
		UnityEngine.Object prefab = WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui","FacebookRewardDetailScene");
		GameObject prefabGameObject = (prefab ? Instantiate(prefab) as GameObject : null);
        FacebookRewardScene instance = prefabGameObject.GetComponent<FacebookRewardScene>();
        instance.levelToRewardInfo = levelToRewardInfo;
		HNSceneManager.instance.PushScene(instance, HNSceneManager.SCENE_TRANSITION.RIGHT_IN_RIGHT_OUT);

        return instance;
	}
}
