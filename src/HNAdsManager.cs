using System.Collections.Generic;

/// <summary>
/// The video ad providers by lower-case name; each provider's controller registers itself in its
/// Awake.
/// </summary>
public class HNAdsManager
{
	public static Dictionary<string, HNAdsMovieBaseController> movieControllerMap = new Dictionary<string, HNAdsMovieBaseController>();
}
