/// <summary>
/// Lists five star levels; LEVEL_1 casts to 0, so each integer is one below its name.
/// </summary>
public enum StarLevel
{
	LEVEL_1,
	LEVEL_2,
	LEVEL_3,
	LEVEL_4,
	LEVEL_5
}
