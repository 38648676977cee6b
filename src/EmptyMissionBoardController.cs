/*
 * Shows a countdown to the mission manager's next activation time in place of a mission, skipping
 * the base board's setup and data handling, and refreshes it on every enable.
 */
using System.Collections;
using System;

public class EmptyMissionBoardController : SaloonMissionBoardController
{
    public override void Awake()
    {
    }

    public void OnEnable()
    {
        UpdateWaiting();
    }

    public void UpdateWaiting()
    {
        activationTime = UserContext.instance.missionManager.GetMissionActivationTime();
        TimeSpan deltaTime = ServerTimeToLocalDelta(activationTime);
        HNLocalizationUtils.SetUILabelText(time, FormatDeltaTime(deltaTime));

        if(gameObject.activeSelf)
        {
            // Stopping first means repeated calls leave only one inherited timer coroutine
            // running.
            StopCoroutine(UPDATE_TIMER_FUNCTION);
            StartCoroutine(UPDATE_TIMER_FUNCTION);
        }
    }
  
    protected override void ResetLabelState()
    {
    }
    
    protected override void UpdateIncoming(Hashtable data)
    {
    }

    public override void LoadData(Hashtable newData)
    {
        
    }
}
