/// <summary>
/// Internal enum with three values; its default, value zero, is ENOUGH rather than NOUSE.
/// </summary>
internal enum MixCheck
{
	ENOUGH,
	NOTENOUGH,
	NOUSE
}
