/// <summary>
/// Lists three potion kinds, numbered zero to two, starting from RED_POTION.
/// </summary>
public enum PotionTypes
{
	RED_POTION,
	GREEN_POTION,
	YELLOW_POTION
}
