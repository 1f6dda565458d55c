/// <summary>
/// Lists missile kinds; several names carry suffixes 1 to 3, and NORMAL is zero.
/// </summary>
public enum MissileType
{
	NORMAL,
	MAGICIAN_1,
	MAGICIAN_2,
	MAGICIAN_3,
	ARROW,
	FAIRY_1,
	FAIRY_2,
	FAIRY_3,
	PREIST_1,
	PREIST_2,
	PREIST_3,
	WITCHER_1,
	WITCHER_2,
	WITCHER_3,
	NINJA,
	SAMURAI
}
