using UnityEngine;
using System.Collections.ObjectModel;

public class HideoutPlayersBriefView : BasePlayersBriefView
{
    private Vector3 firstPosition;

    public HideoutPlayersBriefView()
        : base()
    {
    }

    private void Start()
    { 
        firstPosition = myView.transform.position;
    }

    public void UpdateBriefView(ReadOnlyCollection<TGangPlayerBrief> gangPlayers)
    {
        SetVisible(true);
    
        panel.widgetsAreStatic = false;
        float firstXPosition = firstPosition.x;
        bool hasSelfBrief = false;

        // Only the first entry is checked against the current player; when it matches, that entry
        // goes to myView and the other views start one interval further left.
        if (gangPlayers.Count > 0 && gangPlayers[0].Id == ((TPlayer)UserContext.instance.me).Id)
        {
            myView.SetActive(true);
            firstXPosition -= HideoutCharacterManager.POSITION_INTERVAL;

            hasSelfBrief = true;
        }
        else
        {
            myView.SetActive(false);
        }

        idToBriefView.Clear();

        // Pool slot i always holds the i-th non-self entry. For example, with three entries and
        // self first, count is 2, so slots 0 and 1 show entries 1 and 2.
        int count = hasSelfBrief ? gangPlayers.Count - 1 : gangPlayers.Count;
        
        for(int i = 0;i < count; i ++)
        {
            int index = hasSelfBrief ? i + 1 : i;
            TGangPlayerBrief brief = gangPlayers[index];
            
            BriefView view = GetBriefView(i);
            view.gameObject.SetActive(true);
            view.UpdateTexts(string.Empty, brief.Name, brief.Level, brief.Bounty);

            // With an interval of 2, a first x of 10 and self present, the first x becomes 8, so
            // slot 1 sits at 6.
            view.transform.position = new Vector3(
                -HideoutCharacterManager.POSITION_INTERVAL * i + firstXPosition,
                myView.transform.position.y,
                myView.transform.position.z);

            idToBriefView[brief.Id] = view;
            
        }
        
        // Pooled views from index count upward are hidden rather than destroyed, so a later
        // shorter list leaves no stale entries.
        for(int i = allBriefViews.Count - 1;i >= count; i --)
        {
            allBriefViews[i].gameObject.SetActive(false);
        }
        
        panel.widgetsAreStatic = true;
    }
}
