/*
 * Daily surprise scene. Open records the scenario in a static field and loads the DailySurpriseGui
 * bundle. OnGUILoaded then instantiates the prefab, hands it the scenario and pushes it without
 * destroying the previous scene. While the scene exists, the player is marked busy and navigation
 * on resume is suppressed, and OnDestroy reverses both and unloads the UI. Collecting the reward
 * sends an accept message, clears the pending items, then either pops back (Saloon) or moves on
 * (DuelResult).
 */
using UnityEngine;

public class DailySurpriseScene : HNNGUIScene
{
    public enum OpenScenario {
        Saloon = 0,
        DuelResult = 1,
    };

	public static DailySurpriseScene instance;

    private const string DAILY_SURPRISE_PREFAB_PATH = "DailyDeputy_Prefab";

    private OpenScenario openScenario;
    /// <summary>
    /// The static copy carries the scenario across the asynchronous load. Open sets it before
    /// loading, and OnGUILoaded copies it into the new scene.
    /// </summary>
    private static OpenScenario _openScenario;

    public static void OnGUILoaded(AssetBundle ab)
    {
        GameObject guiGameObject = Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("DailySurpriseGui", DAILY_SURPRISE_PREFAB_PATH)) as GameObject;
        DailySurpriseScene ds = guiGameObject.GetComponent<DailySurpriseScene>();
        ds.needMyDetailTab = true;
        ds.openScenario = _openScenario;
        HNSceneManager.instance.PushScene(guiGameObject.GetComponent<DailySurpriseScene>(), HNSceneManager.SCENE_TRANSITION.DONT_DESTROY_PREVIOUS);
    }

    public static void Open(OpenScenario openScenario)
    {
        // Ignored while a scene instance exists.
        if (instance != null) {
            return;
        }
        _openScenario = openScenario;
        WWWResourceManager.Instance().LoadNGUIResources("DailySurpriseGui", OnGUILoaded);
    }

    public override void Awake() {
        base.Awake();
        instance = this;

        AppController.instance.dontNavigateWhenGameResumed = true;
        HNPlayerStateManager.MarkBusy();
    }

    public override void SceneDidAppear() {
        base.SceneDidAppear();

        //Only remove button. Don't deactivate it. Otherwise the other buttons will be deactivated as well.
        if (mMyDetailTab != null)
        {
            (mMyDetailTab as MyDetailTab).RemoveGetWampumButton();
        }
    }

    public void OnDestroy() {
        AppController.instance.dontNavigateWhenGameResumed = false;
        HNPlayerStateManager.UnmarkBusy();
        WWWResourceManager.Instance().UnloadUI("DailySurpriseGui");
    }

    public void OnCollectRewardBtn() {
        SendAcceptMessage();
        UserContext.instance.dailySurpriseItem = null;
        // Saloon returns to the scene underneath. DuelResult opens the mission scene or the
        // saloon, depending on NeedToGoToMissionScene.
        switch (openScenario)
        {
            case OpenScenario.Saloon:
                HNSceneManager.instance.PopScene(this);
                break;
            case OpenScenario.DuelResult:
                GoToNextScene();
                break;
            default:
                // Throws on any scenario value other than the two handled above.
                throw new UnityException("[DailySurpriseScene OnCollectRewardBtn] Unknown enum value of OpenScenario: " + openScenario);
        }
    }

    private void GoToNextScene()
    {
        if (NeedToGoToMissionScene())
        {
            MissionScene.Open();
        }
        else
        {
            SaloonScene.Open();
        }
    }

    private bool NeedToGoToMissionScene()
    {
        // If either context is missing, the flow falls back to the saloon.
        if (UserContext.instance == null || DuelContext.instance == null)
        {
            return false;
        }

        return UserContext.instance.missionManager.hasOldMissionData;
    }

    private void SendAcceptMessage() {
        DialogResultMessage msg = new DialogResultMessage();
        msg.Slug = "daily_surprise";
        msg.Button = "yes";
        msg.Text_field = "accept";
        SocketsManager.instance.Send(msg);
    }
}
