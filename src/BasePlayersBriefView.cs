/*
 * Keeps a growing pool of BriefView instances under one parent, plus a map from player id to the
 * view now showing that player. Subclasses pull pooled views by index through GetBriefView and
 * fill the map. Visibility calls send the local player's id to the separate myView object and
 * every other id through the map.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasePlayersBriefView : MonoBehaviour
{
	[SerializeField] protected UIPanel panel;
	[SerializeField] protected BriefView briefViewPrefab;
	[SerializeField] protected Transform briefViewsParent;
	[SerializeField] protected GameObject myView;
	
	protected List<BriefView> allBriefViews = new List<BriefView>();
	protected Dictionary<long, BriefView> idToBriefView = new Dictionary<long, BriefView>();
	
	public void SetVisible(bool visible)
	{
		if (gameObject.activeSelf != visible) {
			gameObject.SetActive (visible);
		}
	}
	
	public void SetPlayerBriefViewVisible(long playerId, bool visible)
	{
		if (playerId == UserContext.instance.me.Id)
		{
			myView.SetActive(visible);
		} else if (idToBriefView.ContainsKey(playerId))
		{
			idToBriefView[playerId].gameObject.SetActive(visible);
		}
	}
	
	protected BriefView GetBriefView (int index)
	{
		// The pool grows until the index exists, so index 3 on an empty pool creates four views.
		// Views are reused but never removed here.
		while (index > allBriefViews.Count - 1)
		{
			BriefView briefView = Instantiate (briefViewPrefab) as BriefView;
			briefView.transform.parent = briefViewsParent;
			briefView.transform.localScale = Vector3.one;
			briefView.transform.localRotation = Quaternion.identity;
			allBriefViews.Add (briefView);
		}
		
		return allBriefViews [index];
	}
}
