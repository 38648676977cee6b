/*
 * Draws an on-screen control panel every frame that lets a user pick an avatar, browse clothing or
 * animation lists, toggle looping and switch camera scenes, and passes each choice to the
 * StageScript on the same GameObject. OnGUI stacks fixed rectangles from top to bottom: the avatar
 * toolbar, the mode toolbar, an optional scroll area, the animation info block and the camera row.
 * Each rectangle is computed from the shared padding and row-height fields. The old* fields
 * remember the last selections, and the stage is called only when a new frame's choice differs
 * from them. Nothing is drawn until avatarArr is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainView : MonoBehaviour {
	/// <summary>
	/// Labels for the avatar toolbar; the selected entry is passed to stage.SetCurrentAvatar.
	/// </summary>
	public  string[]     avatarArr;

	public List<string> categoryArray;
    public List<string> itemArray;
    public  List<string> animCateArr;
    public  List<string> animationArr;

    /// <summary>
    /// Index of the highlighted entry in itemArray; it becomes -1 when the stage's current item is
    /// not in the list, which hides the item list.
    /// </summary>
    private int oldItemSelected = 0;
    private int oldAvatarSelected = 0;
    /// <summary>
    /// 0 means Play and 1 means Cross; the value indexes expressionPlayTypeStrings.
    /// </summary>
    private int expressionPlayType  = 0;


    private string oldCatSelected = string.Empty;
    private string oldAnimCateSelected = string.Empty;
    private string oldAnimSelected = string.Empty;
    private string oldExpressionAnimationSelected = string.Empty;
    /// <summary>
    /// Mode toolbar index: 0 hides the scroll area, 1 shows animations and 2 shows clothing.
    /// </summary>
    private int manyElementsListInt = 0;
    private int itemHeight = 30;
    /// <summary>
    /// Recomputed in every OnGUI call; the scroll area's height is measured up to this line.
    /// </summary>
    private int animationsInfoYPosition = 0;
    private string[] expressionPlayTypeStrings = new string[]{"Play", "Cross"};
    private string[] manyElementsListStrings = new string[]{"-", "Anim", "Cloth"};

	/// <summary>
	/// Separate scroll positions let the category list and the entry list scroll independently;
	/// ScrollbarGUI picks one by its isFirst argument.
	/// </summary>
	private	 Vector2 scrollViewVector = Vector2.zero;
	private	 Vector2 scrollViewVectorForSecond = Vector2.zero;

    private int padding = 10;
    private int oneRowHeight = 30;
    private int defaultAreaWidth = 320;
    private int bottomPadding = 50;

    private bool uiInitialized = false;
	
    private bool uiEnabled = true;
    private  bool loop = false;
    private  StageScript stage;

	public void  Awake(){
         FingerGestures.OnTap += OnTap;
	}

	public void Start () {
		stage = gameObject.GetComponent<StageScript>();
	}

	void OnTap(int fingerIndex, Vector2 fingerPos, int tapCount){
        // A double tap replays the animation only while the panel is hidden.
        if(uiEnabled == false && tapCount == 2){
           PlayAnimation();
        }
	}

	public void OnGUI(){

        if (avatarArr == null) {
			return;
		}
        // The first drawn frame loads the lists for avatar 0. Start has already cached stage by
        // then, because it runs before the first OnGUI.
        if (uiInitialized == false) {
            UpdataAvatarController(oldAvatarSelected);
            uiInitialized = true;
        }

         // The toggle is drawn before the early return so a hidden panel can be turned back on.
         uiEnabled = GUI.Toggle( new Rect(Screen.width - 80, Screen.height - 25, 100, oneRowHeight),uiEnabled, "Enable UI");

         if(uiEnabled == false){
            return;
         }

        // On a screen 320 px wide, the areas shrink to 280 px with 5 px padding; these values are
        // not restored if the screen widens later.
        if(Screen.width < 330){
            defaultAreaWidth = 280;
            padding = 5;
        }

        // With a height of 800: 800 - 90 - 10 - 50 = 650. The info block then spans 650 to 740,
        // and the camera row starts at 750.
        animationsInfoYPosition = Screen.height - oneRowHeight*3 - padding - bottomPadding;

		AvatarSelectGUI();
        ManyOptionsGUI();
        ScrollerAreaGUI();
        AnimationsInfo();
        CameraGUI();

    }

    void AvatarSelectGUI(){
        GUILayout.BeginArea(new Rect(padding, padding, defaultAreaWidth, oneRowHeight));
        GUILayout.BeginHorizontal("Box");
        GUILayout.Label("Avatar");
        // Toolbar returns the clicked index, or the passed-in index when nothing was clicked.
        int avatarSelectIndex=  GUILayout.Toolbar(oldAvatarSelected, avatarArr);
        if (avatarSelectIndex != oldAvatarSelected) {
           UpdataAvatarController(avatarSelectIndex);
           oldAvatarSelected = avatarSelectIndex;
        }
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }

    void ManyOptionsGUI(){
        int yPosition = padding+oneRowHeight+padding;
        GUILayout.BeginArea(new Rect(padding, yPosition, defaultAreaWidth, oneRowHeight));
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal("Box");
        manyElementsListInt = GUILayout.Toolbar(manyElementsListInt, manyElementsListStrings);
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    void ScrollerAreaGUI(){
        if(manyElementsListInt == 0){
           return;
        }

        // The area starts below the two toolbar rows at 10 + 60 + 10 = 80; with the 800 px example
        // its height is 650 - 80 - 10 = 560.
        int ypos = padding+oneRowHeight*2+padding;
        int height = (animationsInfoYPosition - ypos - padding);
        GUILayout.BeginArea(new Rect(padding, ypos, defaultAreaWidth, height));
        GUILayout.BeginVertical();

        if(manyElementsListInt == 1){
            AnimationGUI();
        }
        if(manyElementsListInt == 2){
            ItemsGUI();
        }
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

	void AnimationGUI () {
		string catChose = ScrollbarGUI(animCateArr, oldAnimCateSelected);
		if(oldAnimCateSelected != catChose) {
            // A new category reloads the animation names from the stage.
            animationArr = stage.GetAnimArr(catChose);
			oldAnimCateSelected = catChose;
		}
		AnimationScrollBar(animationArr);
	}

	void AnimationScrollBar(List<string> animArr){
		if(animArr == null) {
			return;
		}
		// The second scroll position is used here, and any new selection plays at once.
		string selection = ScrollbarGUI(animArr, oldAnimSelected, false);
		if(selection != oldAnimSelected){
			oldAnimSelected = selection;
			PlayAnimation();
		}
	}

	void ItemsGUI () {
		string catChose = ScrollbarGUI(categoryArray, oldCatSelected);
		if(oldCatSelected != catChose) {
            itemArray = stage.GetItemArr(catChose);
            // IndexOf returns -1 when the worn item, or "None", is missing from the list, and
            // ItemsScrollbar then draws nothing.
            oldItemSelected = itemArray.IndexOf(stage.GetCurrentItemIn(catChose));
        }
		oldCatSelected = catChose;
        ItemsScrollbar();
	}

	void  ItemsScrollbar () {
			if(itemArray == null || oldItemSelected == -1) {
				return;
			}
            string selection = ScrollbarGUI(itemArray, itemArray[oldItemSelected], false);
			if(itemArray[oldItemSelected] != selection){
				// A selection at index 0 changes only the local index; later entries are sent to
				// stage.UpdateAvatar.
				if(itemArray.IndexOf(selection) > 0) {
					stage.UpdateAvatar(oldCatSelected, selection);
				}
				oldItemSelected = itemArray.IndexOf(selection);
			}
	}

	/// <summary>
	/// Draws one button per element, with the entry equal to oldSelection in "box" style. Returns
	/// the element clicked this frame, or oldSelection when nothing was clicked.
	/// </summary>
	string ScrollbarGUI(List<string> elementes, string oldSelection, bool isFirst = true){
	    GUILayout.BeginVertical("Box"); 
					if(isFirst){
					  scrollViewVector = GUILayout.BeginScrollView(scrollViewVector);
				    }else {
                      scrollViewVectorForSecond = GUILayout.BeginScrollView(scrollViewVectorForSecond);
				    }
				    string selection = oldSelection;
					
					foreach(string element in elementes){
							bool selected = false;
							string labelText = element;
							if(element == oldSelection){
							selected = GUILayout.Button(labelText, "box");
							}else {
							selected = GUILayout.Button(labelText, GUILayout.Height(itemHeight));
							}
							if(selected){
								selection = element;
							}
					}
					GUILayout.EndScrollView();
		GUILayout.EndVertical();
		return selection;
	}

    void AnimationsInfo(){
        GUILayout.BeginArea(new Rect(padding, animationsInfoYPosition, defaultAreaWidth, oneRowHeight * 3));
        GUILayout.BeginHorizontal("Box");
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        loop = GUILayout.Toggle(loop, "Loop");
        // The loop state is pushed to the stage every frame, not only when it changes.
        stage.SetAnimLoop(loop);

        // The flag is a static on StageScript, so every object reading it sees this toggle.
        StageScript.additionalAnim = GUILayout.Toggle(StageScript.additionalAnim, "Additional Anim");
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label(oldAnimSelected);
        if(GUILayout.Button("Play")){
           PlayAnimation();
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label(oldExpressionAnimationSelected);
        int playType = GUILayout.Toolbar(expressionPlayType, expressionPlayTypeStrings);
        // Changing the toolbar replays the expression in the newly chosen mode.
        if (playType != expressionPlayType) {
            expressionPlayType = playType;
            PlayAnimationOnSelection();
        }
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
        GUILayout.EndHorizontal();

        GUILayout.EndArea();
    }

    void CameraGUI(){
        GUILayout.BeginArea(new Rect(padding, Screen.height - bottomPadding, defaultAreaWidth, oneRowHeight));
        GUILayout.BeginHorizontal("Box");
        GUILayout.Label("Cameras");

        if(GUILayout.Button("Saloon")){
             stage.SetScene("SaloonScene");
        }

        if(GUILayout.Button("Duel")){
            stage.SetScene("DuelScene");
        }

        if(GUILayout.Button("Challenge")){
            stage.SetScene("ChallengeScene");
        }

        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }

    void PlayAnimationOnSelection(){
        if(expressionPlayType == 0){
          PlayExpressionAnimation();
        }
        if(expressionPlayType == 1){
           CrossExpressionAnimation();
        }
    }

    void PlayAnimation(){
        // An empty name means no animation has been picked yet.
        if(oldAnimSelected != string.Empty){
          stage.PlayAnimationByName(oldAnimSelected);
        }
    }

    void PlayExpressionAnimation(){
        if(oldExpressionAnimationSelected != string.Empty) {
           stage.PlayExpressionAnimation(oldExpressionAnimationSelected);
        }
    }

    void CrossExpressionAnimation(){
        if(oldExpressionAnimationSelected != string.Empty) {
            stage.PlayAnimationsInLoop(oldExpressionAnimationSelected);
        }
    }

    void UpdataAvatarController(int avatarNumber){
        // Switches the stage to the chosen avatar and reloads its lists. It then hides the scroll
        // area and selects the first category and its first item. It needs a non-empty category
        // list, because element 0 is read directly.
        stage.SetCurrentAvatar(avatarArr[avatarNumber]);

        categoryArray = new List<string>(stage.GetCatArr());
        animCateArr = stage.GetAnimCategory();

        manyElementsListInt  = 0;
        oldCatSelected = categoryArray[0];
        itemArray = stage.GetItemArr(oldCatSelected);
        oldItemSelected = 0;
    }

}
