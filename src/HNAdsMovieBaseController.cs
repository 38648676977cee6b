using UnityEngine;

/// <summary>
/// Base of the video ad providers that HNAdsManager.movieControllerMap lists by name.
/// </summary>
public class HNAdsMovieBaseController : HNAdsBaseController
{
	public virtual bool IsMovieAvailable()
	{
		return false;
	}

	public virtual void DisplayMovie(string userId)
	{
	}
}
