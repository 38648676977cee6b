/*
 * Lays out the level-up view: reward labels at the top, then up to three unlock groups stacked
 * downward inside a clipped, draggable panel. When the groups are taller than the visible clip
 * area, the OK button is disabled and the panel scrolls itself down until the player drags or the
 * bottom is reached. The button is enabled again once the scroll bar reaches 0.95.
 */
using UnityEngine;
using System.Collections;

public class LevelUpViewController : HNViewController 
{
	public UILabel rewardLabel;
	public UILabel sheriffLabel;
	
	public UILabel silverLevelUpLabel;
	public UILabel wampumLevelUpLabel;
	
	public CustomUIButton yeeHawButton;
	public UILabel yeeHawButtonLabel;
	
	public UIPanel clippingPanel;
	
	public UIDraggablePanel draggablePanel;
	public UIScrollBar scrollBar;

	public BoxCollider draggableContentCollider;

	float enableYeeHawButtonThreshold = 0.95f;
	
	bool autoScroll;
	
	/// <summary>
	/// Screen-space margins above and below the clip area; with a screen height of 1136 the visible
	/// height is 1136 - 166 - 480 = 490.
	/// </summary>
	int clipTopBorder = 480;
	int clipBottomBorder = 166;
	
	public Transform partOne;
	public Transform partTwo;
	
	public override void Awake ()
	{
		// Screen.height and Screen.width are ints, so this divides as integers before converting:
		// 640 × 1080 / 1920 gives 360, and the parts sit at y 180.
		float height = (640 * Screen.height) / Screen.width;
		
		partOne.localPosition = new Vector3 (0.0f, height / 2.0f, 0.0f);
		partTwo.localPosition = new Vector3 (-320.0f, height / 2.0f, 0.0f);
	}
	
	public override void LoadData (Hashtable data)
	{
		string tip = string.Format(HNStrings.Get("LevelUpHint"), data["hp_key"].ToString ());
		HNLocalizationUtils.SetUILabelText(rewardLabel, tip);
		
		string level = data["level"].ToString();
		int l = 0;
		int.TryParse(level, out l);
		if (l >= 30)
		{
			Debug.Log (string.Format("warnuts ---- l={0},hp={1}",l,data["hp_key"]));
		}
		
		if (data["hp_key"].ToString () == "0")
		{
			rewardLabel.enabled = false;
			sheriffLabel.enabled = false;
		}

		string okText = HNStrings.Get (TutorialUtils.FixedStepsFinished ? "OK" : "TUTORIAL_LEVEL_UP_CONTINUE");
		HNLocalizationUtils.SetUILabelText(yeeHawButtonLabel, okText);

		HNLocalizationUtils.SetUILabelText(silverLevelUpLabel, data["silver_key"].ToString ());
		HNLocalizationUtils.SetUILabelText(wampumLevelUpLabel, data["wampum_key"].ToString ());
		
		// Groups start below the reward label and the silver row; each CreateGroup returns the y
		// for the next group, so allHeight is the distance from the first group's top to the last
		// group's bottom.
		float verticalPos = rewardLabel.transform.localPosition.y
						  - 2 * rewardLabel.transform.localScale.y - 20f
						  - 2 * silverLevelUpLabel.transform.localScale.y;
		
		float firstGroupPos = verticalPos;
		
		verticalPos = CreateGroup (data,"unlocked_funcs",verticalPos);
		verticalPos = CreateGroup (data,"unlocked_items",verticalPos);
		verticalPos = CreateGroup (data,"unlocked_dresses",verticalPos);
		
		float allHeight = firstGroupPos - verticalPos;
		
		float width  = UserContext.screenWidth;
		float height = UserContext.screenHeight - clipBottomBorder - clipTopBorder;
		
		float horizontalCenter = width / 2.0f;
		float verticalCenter   = -clipTopBorder - height / 2.0f;
		clippingPanel.clipRange = new Vector4 (horizontalCenter, verticalCenter, width, height);
		
		// The collider's size and center are given as fractions of the screen height.
		draggableContentCollider.size = new Vector3(1,height/UserContext.screenHeight, 1);
		draggableContentCollider.center = new Vector3(0, verticalCenter/UserContext.screenHeight, 0);
		
		AddUIEventListeners ();
		
		float shouldHeight = allHeight - height;
		// Content that fits leaves dragging off and the button as set in the prefab; otherwise the
		// button waits for OnScrollBarValueChanged.
		if (shouldHeight <= 0)
		{
			draggablePanel.enabled = false;
		}
		else
		{
			yeeHawButton.isEnabled = false;
			StartCoroutine (ScrollToBottom (shouldHeight));
		}
	}
	
	float CreateGroup (Hashtable viewData,string typeKey,float verticalPos)
	{
		if (!viewData.ContainsKey (typeKey)) {
			return verticalPos;
		}
		// Entries that are missing or empty add no group and no spacing.
		Hashtable data = viewData [typeKey] as Hashtable;
		if (data.Count == 0) {
			return verticalPos;
		}

		string prefabPath = typeKey == "unlocked_funcs" ? "FuncGroupPrefab" : "GeneralGroupPrefab";
		Object prefab = WWWResourceManager.Instance().GetNGUIPrefab("LevelUpGui", prefabPath);
		GameObject groupObj = Instantiate (prefab) as GameObject;
		
		UIPanel panel = groupObj.GetComponent<UIPanel> ();
		if (panel) {
			Destroy (panel);
		}

		Transform groupTrans = groupObj.transform;
		groupTrans.parent = clippingPanel.transform;
		groupTrans.localScale = Vector3.one;
		groupTrans.localPosition = new Vector3 (36f , verticalPos, 0);
		
		float groupHeight = 0.0f;
		
		if (typeKey == "unlocked_funcs") {
			// The funcs group also receives the shared list from PopulateData under
			// funcs_to_localize.
			data["funcs_to_localize"] = viewData["funcs_to_localize"];
			
			groupHeight = groupObj.GetComponent<LevelUpFuncGroup> ().LoadData (data);
		}
		else {
			groupHeight = groupObj.GetComponent<LevelUpGeneralGroup> ().LoadData (data,typeKey);
		}
		
		// Each group is followed by a 20-unit gap, so a 300-high group starting at -100 leaves
		// -420 for the next.
		return verticalPos - groupHeight - 20f;
	}
	
	IEnumerator ScrollToBottom (float hiddenContentSizeY)
	{
		// The drag and scroll-bar listeners are attached only here, after a half-second pause.
		yield return new WaitForSeconds (0.5f);
		
		autoScroll = true;
		
		scrollBar.onChange = OnScrollBarValueChanged;
		
		UIEventListener.Get (draggableContentCollider.gameObject).onDrag = OnDrag;
		
		// Each step scrolls by half the last frame time and then waits three frames' worth of
		// time; any drag sets autoScroll to false and ends the loop.
		while (autoScroll && scrollBar.scrollValue < 1) {
			draggablePanel.Scroll (-Time.deltaTime / 2f);
			yield return new WaitForSeconds (Time.deltaTime * 3f);
		}
	}
	
	void OnDrag (GameObject go, Vector2 delta)
	{
		autoScroll = false;
	}
	
	void OnScrollBarValueChanged (UIScrollBar bar)
	{
		if (bar.scrollValue >= enableYeeHawButtonThreshold && !yeeHawButton.isEnabled) {
			EnableYeeHawButton ();
		}
	}

	void EnableYeeHawButton ()
	{
		yeeHawButton.isEnabled = true;
		yeeHawButton.UpdateColor (true, true);
	}
}
