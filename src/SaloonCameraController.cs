/*
 * Keeps one static reference to the saloon camera, recomputes its frustum planes every frame so
 * other code can test visibility, and can jump the camera to one of two fixed positions based on
 * tutorial progress. Awake caches references before publishing the instance, so cameraRef and
 * transformRef are set before Start or Update use them.
 */
using UnityEngine;

public class SaloonCameraController : HNBaseBehaviour
{
	public static SaloonCameraController instance;
	
	// frustum planes is use by avatar.
	[HideInInspector]	public Plane[] planes;

	private static readonly Vector3 WILDCAT_POSITION = new Vector3(-9.75f, 7.4f, 31.1f) ;
	private static readonly Vector3 PRACTICE_POSITION = new Vector3(0f, 7.4f, 31.1f) ;
		
	public static readonly float CAMERA_MOVING_RIGHT = -1.0f;
	public static readonly float CAMERA_MOVING_LEFT = 1.0f;
	
	#region instance methods
	private void Awake()
	{
		CacheReferences();
		instance = this;
	}
	
	private void Start()
	{
		Misc.StandarizeCameraWithConstantHorFOV(cameraRef);
	}
	
	private void Update()
	{
		planes = GeometryUtility.CalculateFrustumPlanes(cameraRef);
	}

	public void SetTutorialCamera()
	{
		// Steps after the wildcat step leave the camera untouched, earlier steps use the practice
		// position, and only the wildcat step itself uses the wildcat position.
		if (TutorialUtils.CurrentFixedStep > (int)TutorialUtils.TUTORIAL_FIXED_STEPS.WILDCAT) {
			return ;
		}
		
		if (TutorialUtils.CurrentFixedStep < (int)TutorialUtils.TUTORIAL_FIXED_STEPS.WILDCAT) {
			SetCameraForPractice() ;
			return ;
		}
		
		SetCameraForWildcat() ;
	}
	
	private void SetCameraForWildcat()
	{
		transformRef.position = WILDCAT_POSITION ;
	}
	
	public void SetCameraForPractice()
	{
		transformRef.position = PRACTICE_POSITION ;
	}
	
	#endregion
}
