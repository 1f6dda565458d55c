/// <summary>
/// Lists ten mission kinds, numbered zero to nine with PLAYER_LEVEL first.
/// </summary>
public enum MissionType
{
	PLAYER_LEVEL,
	BREAK_BLOCK_ALL,
	CLEARSTAGE,
	WEAPON_UPGRADE_ALL,
	TORCH_UPGRADE,
	PET_UPGRADE_ALL,
	BOX_PURCHASE,
	BOX_OPEN,
	WATCH_ADS,
	PLAYTIME
}
