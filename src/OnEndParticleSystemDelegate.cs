/// <summary>
/// Parameterless callback run when a particle system ends.
/// </summary>
public delegate void OnEndParticleSystemDelegate();
