/// <summary>
/// LEVEL_1 is 0 and LEVEL_25 is 24; the values index the weapon tables and the saved WEAPON_LEVELS keys.
/// </summary>
public enum WeaponType
{
	LEVEL_1,
	LEVEL_2,
	LEVEL_3,
	LEVEL_4,
	LEVEL_5,
	LEVEL_6,
	LEVEL_7,
	LEVEL_8,
	LEVEL_9,
	LEVEL_10,
	LEVEL_11,
	LEVEL_12,
	LEVEL_13,
	LEVEL_14,
	LEVEL_15,
	LEVEL_16,
	LEVEL_17,
	LEVEL_18,
	LEVEL_19,
	LEVEL_20,
	LEVEL_21,
	LEVEL_22,
	LEVEL_23,
	LEVEL_24,
	LEVEL_25
}
