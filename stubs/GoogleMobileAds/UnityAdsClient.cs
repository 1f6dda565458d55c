// Stand-in for the ads SDK's Android Unity Ads mediation client. It implements the game's IUnityAdsClient, so it
// is compiled with the game (src/Game.csproj), as Unity compiled plug-in scripts into the game's assembly.
namespace GoogleMobileAds.Android.Mediation.UnityAds
{
    public class UnityAdsClient : GoogleMobileAds.Common.Mediation.UnityAds.IUnityAdsClient
    {
        public static readonly UnityAdsClient Instance = new UnityAdsClient();

        /// <summary>The consent last given, or null before any.</summary>
        public bool? Consent { get; private set; }

        public void SetGDPRConsentMetaData(bool consent) => Consent = consent;
    }
}
