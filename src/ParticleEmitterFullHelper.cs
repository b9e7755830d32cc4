/*
 * Adds the reverse step: on disable, stops emission of each listed system that is still emitting,
 * leaving live particles to finish.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleEmitterFullHelper : ParticleEmitterEnableHelper 
{
	private void OnDisable()
	{
		if (null == _particleSystems)
			return;
		
		for (int i = 0, l = _particleSystems.Length; i < l; ++i) 
		{
			var ps = _particleSystems[i];
			if (!ps.isEmitting)
				continue;
		
			ps.Stop(_withChildren, ParticleSystemStopBehavior.StopEmitting);
		}	
	}
}
