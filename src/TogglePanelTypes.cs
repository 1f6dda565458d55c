/// <summary>
/// Lists five toggle panel kinds, WEAPON through BOOSTER, numbered zero to four in order.
/// </summary>
public enum TogglePanelTypes
{
	WEAPON,
	PETS,
	BAG,
	TORCH,
	BOOSTER
}
