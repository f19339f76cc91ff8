/*
 * Plays and stops a group of particle systems and briefly enables optional hit colliders with each
 * play. An optional delegate runs once, after all systems have finished.
 */
using System;
using UnityEngine;

public class StartStopParticleScript : MonoBehaviour
{
	public ParticleSystem[] particles;

	public BoxCollider2D boxCollider;

	public CircleCollider2D circleCollider;

	private OnEndParticleSystemDelegate endDelegate;

	private void Awake()
	{
		stopParticles();
	}

	public void playParticles(OnEndParticleSystemDelegate del = null)
	{
		endDelegate = del;
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].Play();
		}
		if (boxCollider != null)
		{
			boxCollider.enabled = true;
		}
		if (circleCollider != null)
		{
			circleCollider.enabled = true;
		}
		// The colliders stay on only for the 30 delay given to TORVOROThread. The Unity null check
		// skips the callback if this component was destroyed in the meantime.
		TORVOROThread.onPostStart(GC.get(), 30, delegate
		{
			if (!(this == null))
			{
				if (boxCollider != null)
				{
					boxCollider.enabled = false;
				}
				if (circleCollider != null)
				{
					circleCollider.enabled = false;
				}
			}
		});
	}

	public void stopParticles()
	{
		if (boxCollider != null)
		{
			boxCollider.enabled = false;
		}
		if (circleCollider != null)
		{
			circleCollider.enabled = false;
		}
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].Stop();
		}
	}

	/// <summary>
	/// Polling happens only while an end delegate is waiting. Once no system is alive, it calls the
	/// delegate, stops everything and clears the delegate.
	/// </summary>
	private void Update()
	{
		if (endDelegate == null)
		{
			return;
		}
		int aliveCount = 0;
		for (int i = 0; i < particles.Length; i++)
		{
			if (particles[i].IsAlive())
			{
				aliveCount++;
			}
		}
		if (aliveCount == 0)
		{
			if (endDelegate != null)
			{
				endDelegate();
			}
			stopParticles();
			endDelegate = null;
		}
	}
}
