/// <summary>
/// Chooses between a trail renderer body and a particle system body; TrailRenderer is zero.
/// </summary>
public enum TrailObjectBodyType
{
	TrailRenderer,
	ParticleSystem
}
