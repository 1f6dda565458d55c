/// <summary>
/// Lists pet skill kinds with NONE at zero, so a default value means NONE.
/// </summary>
public enum PetSkillType
{
	NONE,
	BOOSTER,
	BOMB,
	NOVA,
	CRITICAL,
	NINJA,
	SAMURAI,
	BABARIAN_TORNADO,
	KING
}
