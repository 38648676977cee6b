/*
 * Pushes the credits screen and, on wake, sizes its clipping panel to the part of a 640-wide UI
 * that lies between a 90-unit title and a 20-unit bottom strip.
 */
using UnityEngine;

public class CreditsScene : HNNGUIScene {

	public UIPanel clippingPanel;
	
	static readonly string PREFAB_PATH = "Credits";
	static readonly int TITLE_PART_HEIGHT = 90;
	static readonly float BOTTOM_PART_HEIGHT = 20f;
	
	public static void Open()
	{
		var prefab = WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", PREFAB_PATH);
		var sceneObj = MonoBehaviour.Instantiate(prefab) as GameObject;
		
		var script = sceneObj.GetComponent<CreditsScene>();
		
		HNSceneManager.instance.PushScene(script, HNSceneManager.SCENE_TRANSITION.FADE);
	}
	
	public override void Awake()
	{            
		base.Awake();
		
		int EXPECTED_UI_LOGIC_WDITH = 640;
		// Integer maths runs left to right: a 640x1136 screen gives 640*1136/640 = 1136, so
		// visibleHeight = 1136-90-20 = 1026 and the centre sits at -(513+90) = -603.
		float actualUILogicWidth = EXPECTED_UI_LOGIC_WDITH * 
			Screen.height / Screen.width;
		
		float visibleHeight = actualUILogicWidth - TITLE_PART_HEIGHT - BOTTOM_PART_HEIGHT;
		float visibleCenterY = -(visibleHeight / 2 + TITLE_PART_HEIGHT);
		
		float visibleWdith = 640.0f;
		float visibleCenterX = 320.0f;
		
		clippingPanel.clipRange = 
			new Vector4(visibleCenterX, visibleCenterY, 
						visibleWdith, visibleHeight);
	}
	
	public void OnBack()
	{
		this.Enable = false;
		HNSceneManager.instance.PopScene(this);
	}
}
