/*
 * Confirmation scene shown after a gang is reserved. It keeps the player marked busy while it
 * exists, shows the player name and the gang name and tag from UserContext, and decides where back
 * leads from the scene it was opened over.
 */
using UnityEngine;
using System;

public class GangReservedScene : HNNGUIScene
{
  private static readonly string prefabPath = "NGUI/Gang/GangReservedScene";

  private HNScene prevScene;

  void Start()
  {
    HNPlayerStateManager.MarkBusy();
  }
  
  void OnDestroy()
  {
    HNPlayerStateManager.UnmarkBusy();
  }

  public override void SceneWillAppear()
  {
    base.SceneWillAppear();

    string playerName = UserContext.instance.me.Name;
    string gangName = UserContext.instance.me.Gang_info.Name;
    string gangTag = UserContext.instance.me.Gang_info.Tag;

    (viewController as GangReservedSceneViewController).UpdateNameAndTag(playerName, gangName, gangTag);
  }

  public void OnBack()
  {
    // When opened over ReserveGangScene, back loads SaloonScene instead of popping onto the
    // reservation form; otherwise it pops to the previous scene.
    if (prevScene != null && prevScene.GetType() == typeof(ReserveGangScene))
    {
      HNSceneManager.instance.LoadLevel("SaloonScene");
    }
    else
    {
      HNSceneManager.instance.PopScene(this);
    }
  }

  public static GangReservedScene Open(HNSceneManager.SCENE_TRANSITION transition = HNSceneManager.SCENE_TRANSITION.FADE)
  {
    GameObject instance = UnityEngine.Object.Instantiate(Resources.Load(prefabPath)) as GameObject;
    GangReservedScene scene = instance.GetComponent<GangReservedScene>();

    scene.prevScene = HNSceneManager.instance.currentScene;
    HNSceneManager.instance.PushScene(scene, HNSceneManager.SCENE_TRANSITION.FADE);

    return scene;
  }
}
