/// <summary>
/// LEVELUP_DOUBLE is 0 and is what an unset field reads as.
/// </summary>
public enum VideoCallbackType
{
	LEVELUP_DOUBLE,
	DAILY,
	EXP_REWARD,
	GACHA_ONEMORE,
	POTION_ONE,
	POTION_TRIPLE
}
