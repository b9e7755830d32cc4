/*
 * Plays every listed particle system on each kick, without playing their child systems.
 */
using UnityEngine;

public class KickableParticleCollectionEmitter : MonoBehaviour, IKickObserver
{
	[SerializeField]
	private ParticleSystem[]   _particles;

	public void Init()
	{
	}

	public void OnKick(IKicker kicker)
	{
		for(int i = 0, n = _particles.Length; i < n; ++i)
		{
			_particles[i].Play(false);
		}
	}
}
