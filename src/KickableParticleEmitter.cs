/*
 * Plays one particle system on each kick, leaving its child systems alone.
 */
using UnityEngine;

public class KickableParticleEmitter : MonoBehaviour, IKickObserver
{
	[SerializeField]
	private ParticleSystem   _particles;

	public void Init()
	{
	}

	public void OnKick(IKicker kicker)
	{
		_particles.Play(false);
	}
}
