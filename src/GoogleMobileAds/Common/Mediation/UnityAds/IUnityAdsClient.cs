/*
 * Declares one call that passes a boolean GDPR consent flag to the client.
 */
namespace GoogleMobileAds.Common.Mediation.UnityAds
{
	public interface IUnityAdsClient
	{
		void SetGDPRConsentMetaData(bool consent);
	}
}
