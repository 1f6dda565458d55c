/*
 * Defines three gender values; Unknown comes first, so it is zero and the default value.
 */
namespace GoogleMobileAds.Api
{
	public enum Gender
	{
		Unknown,
		Male,
		Female
	}
}
