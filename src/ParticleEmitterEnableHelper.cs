/*
 * On enable, and also in edit mode, starts each listed particle system that is not already
 * emitting, optionally together with its children.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleEmitterEnableHelper : MonoBehaviour 
{
	public ParticleSystem[] particleSystems
	{
		get { return _particleSystems; }
		set { _particleSystems = value; }
	}
	
	[SerializeField]
	protected bool _withChildren = true;
	[SerializeField]
	protected ParticleSystem[] _particleSystems = new ParticleSystem[0];

	private void OnEnable() 
	{
		// A null array is skipped; by default the array is empty, so nothing plays.
		if (null == _particleSystems)
			return;
		
		for (int i = 0, l = _particleSystems.Length; i < l; ++i) 
		{
			var ps = _particleSystems[i];
			if (ps.isEmitting)
				continue;
		
			ps.Play(_withChildren);
		}	
	}
}
