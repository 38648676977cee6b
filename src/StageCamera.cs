using UnityEngine;

/// <summary>
/// Keeps the frustum planes up to date so renderers can be tested against this camera's view.
/// </summary>
public class StageCamera : HNBaseBehaviour {
	Plane[] planes;


    private static StageCamera instance = null;
    public static StageCamera Instance
    {
        get
        {
            return instance; 
        }
    }

    public void Awake()
    {
        // The last instance to wake becomes the static one.
        instance = this;
    }

	// Use this for initialization
	public void Start () {
		CacheReferences();
	}
	
	// Update is called once per frame
	public void Update () {
		// Recomputed every frame so the visibility test follows camera movement; before the first
		// Update the visibility test computes planes itself.
		planes = GeometryUtility.CalculateFrustumPlanes(cameraRef);
	}

	public void OnGUI(){
		if (GUI.Button(new Rect(10,10,50,20), "Rotate")) {
			transformRef.Rotate(Vector3.up, 90, Space.World);
		}
	}

	public bool TestVisiblityOfRendererOnThisCamera(Renderer renderer){
		if (planes == null) {
			planes = GeometryUtility.CalculateFrustumPlanes(GetComponent<Camera>());
		}
		return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}
}
