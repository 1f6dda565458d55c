/// <summary>
/// Lists six pet attack kinds; MELEE comes first, so it is zero and the default.
/// </summary>
public enum PetAttackType
{
	MELEE,
	ARROW,
	MAGICBALL,
	FAIRY,
	PREIST,
	WITCHER
}
