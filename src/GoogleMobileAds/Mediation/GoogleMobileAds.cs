/*
 * Declares an empty callback-marking attribute and a factory whose static method returns the
 * Android Unity Ads client instance.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute {
	public MonoPInvokeCallbackAttribute(Type type) {
	}
}

namespace GoogleMobileAds.Mediation {
	public class UnityAdsClientFactory  {

		public UnityAdsClientFactory() {
		}

		public static GoogleMobileAds.Common.Mediation.UnityAds.IUnityAdsClient UnityAdsInstance() {
			return GoogleMobileAds.Android.Mediation.UnityAds.UnityAdsClient.Instance;
		}
	}
}
