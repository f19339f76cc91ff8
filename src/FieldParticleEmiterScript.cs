using UnityEngine;

/// <summary>
/// The gas, lava and water particles of a field.
/// </summary>
public class FieldParticleEmiterScript : RapidMultipleStartStopParticleScript
{
	public void delayStopParticles()
	{
		TORVOROThread.onPostStart(GC.get(), 500, delegate
		{
			if (this == null)
			{
				return;
			}
			stopParticles();
		});
	}
}
