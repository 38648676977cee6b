/*
 * Shows the online count from UserContext and hides the board's UI panel while the board is off
 * screen. After a 60-frame start-up phase it refreshes the count whenever the board comes into
 * view, and it toggles the panel on each visibility change. It registers with the sockets manager
 * on Awake and unregisters on destroy. A tutorial lock, read once in Awake, hides the labels and
 * blocks every refresh.
 */
using UnityEngine;
using SocketIO;

/// <summary>
/// Controls UI of the global shitlist board
/// handling global shitlist online count updating 
/// </summary>
public class ShitlistBoard : MonoBehaviour 
{
    public UILabel shitlistNumberLabel;
    public CustomUIButton inviteFriendButton;
    private bool inviteFriendButtonPressed = false;

    public GameObject shitlistLabels;

    /// <summary>
    /// Board collider for checking visibility
    /// </summary>
    public BoxCollider boardCollider;

    public Transform boardTransform;

    private int ForceUpdateFrames = 60;
    private bool wasVisible = false;

    private bool isShitlistLocked;

    private GameObject boardModel;
    private GameObject boardUIPanel;

    public void Awake()
    {
        isShitlistLocked = !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.SHITLIST);
        NGUITools.SetActive(shitlistLabels, !isShitlistLocked);

        SocketsManager.instance.RegisterMessageHandler(this);

        Transform foundChild = transform.FindChild("Board");
        if(foundChild != null)
        {
            boardModel = foundChild.gameObject;
        }

        foundChild = transform.FindChild("Panel");
        if(foundChild != null )
        {
            boardUIPanel  = foundChild.gameObject;
        }

        // Hides the wampum icon texture under the invite button, stopping at the first match.
        UITexture[] textures = inviteFriendButton.gameObject.GetComponentsInChildren<UITexture>();
        foreach (UITexture t in textures)
        {
            if (t.gameObject.name == "UITexture - WampumIcon")
            {
                t.gameObject.SetActive(false);
                break; //there is only one gameobject named this way.
            }
        }
    }

    public void Update() 
    {
        if(ForceUpdateFrames <= 0)
        {
            bool visible = IsVisible();
            if(!isShitlistLocked && visible && !wasVisible) {
                RefreshShitlistOnlineCount();
            }

            // wasVisible is updated only inside this branch, so without a Panel child the count is
            // refreshed on every frame the board is visible.
            if(visible != wasVisible && boardUIPanel != null){
                if(visible){
                    boardUIPanel.SetActive( true );
                }else{
                    boardUIPanel.SetActive( false );
                }
                wasVisible = visible;
            }
        }else{
            if(!isShitlistLocked && !wasVisible)
            {
                RefreshShitlistOnlineCount();
            }

            ForceUpdateFrames --;
            // Holds wasVisible true during the countdown so the count is fetched only on the first
            // frame. It drops to false on the last frame so the first real check treats a visible
            // board as newly seen. With 60 frames, the refresh happens on frame 1 and the flag
            // clears after frame 60.
            wasVisible = ForceUpdateFrames > 0 ;
        }
    }

    public void OnDestroy()
    {
        SocketsManager.instance.UnregisterMessageHandler(this);
    }

    public void OnPressAddFriendButton()
    {
        // Records the simulated press so that ResetAddFriendButton resets the button only after
        // one has happened.
        inviteFriendButtonPressed = true;
        inviteFriendButton.SendMessage("OnPress", true);
    }

    public void ResetAddFriendButton()
    {
        if(inviteFriendButtonPressed)
        {
            inviteFriendButton.Reset();
            inviteFriendButtonPressed = false;
        }
    }

    private void RefreshShitlistOnlineCount()
    {
        HNLocalizationUtils.SetUILabelText(shitlistNumberLabel, UserContext.instance.shitlistOnlineCount.ToString());
    }

    private bool IsVisible() 
    {
        // The board counts as invisible outside the SaloonScene or before the saloon camera and
        // its frustum planes exist.
        if(HNSceneManager.instance.currentScene == null || 
           SaloonCameraController.instance == null || 
           SaloonCameraController.instance.planes == null ||
           HNSceneManager.instance.currentScene.GetType() != typeof(SaloonScene) )
        {
            return false;
        }

        // With a Board child, Unity's renderer visibility for any camera decides. Otherwise the
        // collider bounds are tested against the saloon camera's frustum planes.
        if(boardModel != null) {
            return boardModel.renderer.isVisible;
        }else {
            Plane[] planes = SaloonCameraController.instance.planes;
            if(GeometryUtility.TestPlanesAABB(planes, boardCollider.bounds))
                return true;
        }
        
        return false;
    }
}
