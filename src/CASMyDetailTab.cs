/*
 * Wraps the player-detail panel. Open instantiates it from the CasinoGui prefab, button handlers
 * forward to optional callbacks, and the remaining members delegate to its view controller.
 */
using UnityEngine;

public class CASMyDetailTab : HNNGUIiHud 
{
	public delegate void GetMoreWampumButtonClickedEvent();
	public delegate void GetMoreChipsButtonClickedEvent();

	public GetMoreWampumButtonClickedEvent OnGetMoreWampum;
	public GetMoreChipsButtonClickedEvent	OnGetMoreChips;

	public void Refresh()
	{
		viewController.LoadData(null);
	}

	public void	OnWampum() 
	{
		if(OnGetMoreWampum != null)
			OnGetMoreWampum();
	}	
	
	public void OnChips()
	{
		if(OnGetMoreChips != null)
			OnGetMoreChips();
	}

	/// <summary>
	/// Expects viewController to be a CASMyDetailTabViewController, since the as cast gives null
	/// for any other type.
	/// </summary>
	public void ShowGetMoreChipsButton(bool show)
	{
		(viewController as CASMyDetailTabViewController).ShowGetMoreChipsButton(show);
	}

	public int GetViewHeight() {
		return (viewController as CASMyDetailTabViewController).GetBGHeight();
	}

	public static CASMyDetailTab Open () 
	{
		Object nguiPrefabScene = WWWResourceManager.Instance().GetNGUIPrefab("CasinoGui", "CASMyDetailTab");
		GameObject scene = Instantiate(nguiPrefabScene ) as GameObject;
		
		return scene.GetComponent<CASMyDetailTab>();
	}
}
