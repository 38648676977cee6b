/*
 * Lazily creates one manager GameObject on first use of Instance. AddComponent runs Awake
 * immediately, so the board camera exists before any caller can toggle it.
 */
using UnityEngine;

/// <summary>
/// Hands out state boards and owns the camera that draws them over the player detail view.
/// </summary>
public class StateBoardManager : MonoBehaviour
{
	private const string STATE_BOARD_PREFAB = "Saloon/StateBoard";
	private static StateBoardManager instance;

	private Camera boardCamera;

	public static StateBoardManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("StateBoardManager").AddComponent<StateBoardManager>();
			}
			return instance;
		}
	}

	void Awake()
	{
		boardCamera = gameObject.AddComponent<Camera>();
		// Clearing only depth lets this camera draw the StateBoard layer over what other cameras
		// have already rendered. It stays off until ActiveCamera is called.
		boardCamera.clearFlags = CameraClearFlags.Depth;
		boardCamera.cullingMask = 1 << LayerMask.NameToLayer("StateBoard");
		boardCamera.enabled = false;
	}

	public StateBoardController Request()
	{
		GameObject board = Instantiate(Resources.Load(STATE_BOARD_PREFAB)) as GameObject;
		return new StateBoardController(board);
	}

	public void ActiveCamera()
	{
		boardCamera.enabled = true;
	}

	public void DisableCamera()
	{
		boardCamera.enabled = false;
	}
}
