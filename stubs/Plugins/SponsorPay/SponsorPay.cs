// Stands in for the SponsorPay plugin (SponsorPay.SponsorPayPlugin, SponsorPayPluginMonoBehaviour).
// No ad network is reached: a request for video offers answers that none is available.
using System;

namespace SponsorPay
{
	public class SponsorPayPlugin
	{
		public event Action<bool> OnBrandEngageRequestResponseReceived;
		public event Action<string> OnBrandEngageRequestErrorReceived;
		public event Action<string> OnBrandEngageResultReceived;
		public event Action<string> OnNativeExceptionReceived;

		public void Start(string appId, string userId, string securityToken) { }

		public void ShowBrandEngageRewardNotification(bool showNotification) { }

		public void RequestBrandEngageOffers(string currencyName, bool queryVCS)
		{
			if (OnBrandEngageRequestResponseReceived != null)
				OnBrandEngageRequestResponseReceived(false);
		}

		public void StartBrandEngage() { }
	}

	public class SponsorPayPluginMonoBehaviour : UnityEngine.MonoBehaviour
	{
		public static SponsorPayPlugin PluginInstance;

		void Awake()
		{
			PluginInstance = new SponsorPayPlugin();
		}
	}
}
