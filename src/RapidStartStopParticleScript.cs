/// <summary>
/// The Rapid name of StartStopParticleScript.
/// </summary>
public class RapidStartStopParticleScript : StartStopParticleScript
{
}
