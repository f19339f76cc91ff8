using UnityEngine;

/// <summary>
/// Several particle sets, of which one is played by its index.
/// </summary>
public class RapidMultipleStartStopParticleScript : MonoBehaviour
{
	public StartStopParticleScript[] particleSets;

	public void playParticles(int id, OnEndParticleSystemDelegate del)
	{
		particleSets[id].playParticles(del);
	}

	public void stopParticles()
	{
		for (int i = 0; i < particleSets.Length; i++)
		{
			particleSets[i].stopParticles();
		}
	}
}
