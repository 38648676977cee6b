/*
 * Lazily creates one shared mission board object from an NGUI prefab under the saloon scene and
 * returns its SaloonMissionMap component. After a 60-frame start-up delay, each frame activates
 * the mission list board only while the model renderer is seen by some camera.
 */
using UnityEngine;

public class SaloonMissionMap : MonoBehaviour {

    public Renderer modelRenderer;

    [SerializeField]
    protected SaloonMissionListBoard missionListBoard;

    /// <summary>
    /// Being static, this object is reused by every Open call until it is destroyed, after which
    /// Unity's null comparison makes Open instantiate a new one.
    /// </summary>
    private static GameObject go = null;

    private bool isEnabled;

    public bool Enable
    {
        get
        {
            return isEnabled;
        }
        set
        {
            if (isEnabled != value)
            {
            }
        }
    }

    public static SaloonMissionMap Open()
    {
        if (go == null)
        {
            go = Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", "SaloonMissionBoard")) as GameObject;
            go.transform.parent = SaloonScene.instance.gameObject.transform;
            go.layer = SaloonScene.instance.gameObject.layer;
        }
        
        SaloonMissionMap smm = go.GetComponent<SaloonMissionMap>();
        return smm;
    }

    public void RegisterToMissionManager()
    {
        missionListBoard.RegisterToMissionManager();
    }

    private int ForceUpdateFrames = 60;

    void Update()
    {
        if(ForceUpdateFrames > 0)
        {
            ForceUpdateFrames --;
            return;
        }

        if(modelRenderer != null && missionListBoard != null)
        {
            if(modelRenderer.isVisible){
                missionListBoard.ObjectRef.SetActive(true);
            }else{
                missionListBoard.ObjectRef.SetActive(false);
            }
        }
    }
}
