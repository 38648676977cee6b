/*
 * Holds static delegate fields through which code opens shared screens without referencing them
 * directly. Each is null until some code assigns a handler, and invoking a null one throws.
 */
using UnityEngine;

public class HNSceneDelegates {
	public delegate void OpenGetWampumScene(bool outOfWampum);
	public static OpenGetWampumScene openGetWampumScene;
	
	public delegate void OpenExhaustedScene(bool firstTime);
	public static OpenExhaustedScene openExhaustedScene;
	
	public delegate void OpenAccountManageScene(AccountUtils.SITUATION situation);
	public static OpenAccountManageScene openAccountManageScene;
	
	public delegate HNNGUIiHud OpenMyDetailTab(bool isIn2DScene, string[] GuiAssets);
	public static OpenMyDetailTab openMyDetailTab;

	public delegate void OpenTelegramListScene(HNSceneManager.SCENE_TRANSITION transition, bool hasNewSendFromMe);
	public static OpenTelegramListScene openTelegramListScene;
}
