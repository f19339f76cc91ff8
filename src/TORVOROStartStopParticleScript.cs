/// <summary>
/// The TORVORO name of StartStopParticleScript.
/// </summary>
public class TORVOROStartStopParticleScript : StartStopParticleScript
{
}
