/*
 * Holds one native ad kind, CustomTemplate, which is zero and so the default value.
 */
namespace GoogleMobileAds.Api
{
	public enum NativeAdType
	{
		CustomTemplate
	}
}
