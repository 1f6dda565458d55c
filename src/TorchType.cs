/// <summary>
/// Lists eleven torch kinds numbered zero to ten, from COIN up to SNOW.
/// </summary>
public enum TorchType
{
	COIN,
	EXP,
	STONE,
	BRONZE,
	IRON,
	GOLD,
	EMERALD,
	TOPAZ,
	RUBY,
	DIA,
	SNOW
}
