using UnityEngine;

/// <summary>
/// The board floating over an injured player in the saloon. The board object has one child per
/// PLAYER_STATE, named after it; only the child of the current state is shown.
/// </summary>
public class StateBoardController
{
	public static readonly Vector3 STATE_BOARD_POSITION = new Vector3(0f, 10f, 0f);

	private bool hide;
	private bool hasState;
	private PLAYER_STATE currentState;

	public GameObject board { get; private set; }

	public StateBoardController(GameObject board)
	{
		this.board = board;
	}

	public bool Hide
	{
		get
		{
			return hide;
		}
		set
		{
			hide = value;
			board.SetActive(!hide);
		}
	}

	public void AddTo(Transform parent)
	{
		board.transform.parent = parent;
		board.transform.localPosition = STATE_BOARD_POSITION;
		board.transform.localRotation = Quaternion.identity;
	}

	public void Update(PLAYER_STATE state)
	{
		if (hasState && state == currentState)
		{
			return;
		}
		hasState = true;
		currentState = state;
		foreach (Transform stateIcon in board.transform)
		{
			stateIcon.gameObject.SetActive(stateIcon.name == state.ToString());
		}
	}
}
