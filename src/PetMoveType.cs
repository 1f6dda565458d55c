/// <summary>
/// Has a single member, WALKING, which is zero and so the default value.
/// </summary>
public enum PetMoveType
{
	WALKING
}
