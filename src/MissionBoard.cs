/*
 * Turns the mission in this board's slot into the Hashtable that the controller's LoadData
 * renders. missionGUID records which mission the board shows, with -1 meaning none yet. The
 * manager's old copy of the slot's mission is compared with the current one to pick animation
 * flags, and a different GUID asks for a replace animation.
 */
using UnityEngine;
using System.Collections;

public class MissionBoard : SaloonMissionBoard {
	public override void RefreshUI () {
		ChangePost();
		controller.LoadData(PrepareData());
	}

	protected Hashtable PrepareData() {
		Mission currentMission = UserContext.instance.missionManager.GetMissionBySlot (missionBoardSlot);
		
		Hashtable result = null;
		
		if(currentMission == null)
		{
			result = new Hashtable();
			// No "update" key is set here, so MissionBoardController.LoadData passes this table
			// straight to the base class.
			result["noMission"] = true; 
		}
		else
		{
			if (missionGUID == -1 || currentMission.MissionGUID == missionGUID)
			{
				missionGUID = currentMission.MissionGUID;
				Mission oldMission = UserContext.instance.missionManager.GetOldMissionBySlot (missionBoardSlot);
				result = PrepareBasicData();
				
				if(oldMission != null)
				{
					if (oldMission.MissionGUID == currentMission.MissionGUID)
					{
						// A changed step description while still at FOUND_BOSS sets updateMission,
						// leaving FOUND_BOSS sets goToBossStep, and otherwise a CAUGHT state sets
						// caughtBoss.
						if(oldMission.MissionStepType == MissionStepType.FOUND_BOSS){
							if(currentMission.MissionStepType == MissionStepType.FOUND_BOSS){

								if(oldMission.MissionStepProgressDesc != currentMission.MissionStepProgressDesc)
								{
									result["update"] = true;
									result["updateMission"] = true;									
									result["progress"] = oldMission.MissionStepProgressDesc;
									result["updatedDescription"] = currentMission.MissionStepProgressDesc;
								}
							}
							else
							{
								result["update"] = true;
								result["goToBossStep"] = true;
								result["progress"] = oldMission.MissionStepProgressDesc;
								result["updatedDescription"] = currentMission.MissionStepProgressDesc;
								result["bossSlug"] = currentMission.MissionBossImgSlug;
							}
						}
						else if (currentMission.MissionState== MissionState.CAUGHT)
						{
							result["update"] = true;
							result["caughtBoss"] = true;
						}
					} 
					else {
						HNDebug.LogWarning ("old mission guid does not equal current mission guid");
					}
				}
				else
				{
					result = PrepareBasicData();
				}
			}
			else
			{
				result = PrepareBasicData();
				result["replaceMission"] = true;
				result["update"] = true;
				missionGUID = currentMission.MissionGUID;
			}
		}
		
		return result;
	}
}
