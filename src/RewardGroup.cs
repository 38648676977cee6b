using UnityEngine;

/// <summary>
/// One reward on the mission board: its icon group and the amount label.
/// </summary>
public class RewardGroup : MonoBehaviour
{
	public Transform groupTrans;
	public UILabel valueLabel;
}
