/*
 * Forwards rank animation data to the controller when it is a MissionListBoardController, turns
 * off batch-buy state updates, and refreshes the first board whose slot matches a changed mission.
 */
using System.Collections;
using UnityEngine;

public class MissionListBoard : SaloonMissionListBoard
{
	public void AnimateRankInfo(Hashtable data)
	{
		if(controller is MissionListBoardController)
		{
			(controller as MissionListBoardController).AnimateRankInfo(data);	
		}
	}

	protected override void UpdateBatchBuyState(){}
	
	public override void NotifyMissionInfoChanged(int missionid, int missionslot)
	{
		// Unity's overloaded equality makes this true once the component has been destroyed.
		if(this == null)
		{
			return;
		}
		foreach(SaloonMissionBoard board in missionBoards)
		{
			if(board.GetMissionSlot() == missionslot)
			{
				RefreshMissionBoard(board);
				break;
			}
		}
	}
}
