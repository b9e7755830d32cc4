using System;
using UnityEngine;

/// <summary>
/// Tints the step dust particles with the colour set for the location being walked in.
/// </summary>
public class StepParticleController : MonoBehaviour
{
	[Serializable]
	public struct LocationColor
	{
		public StepLocation			location;
		public Color					color;
	}

	[SerializeField]
	private ParticleSystem[]	_particles;

	[SerializeField]
	private LocationColor[]		_colors;

	/// <summary>
	/// A location without a listed colour leaves the particles as they are.
	/// </summary>
	public void SetColor(StepLocation location)
	{
		for (int i = 0, n = _colors.Length; i < n; i++)
		{
			if (_colors[i].location == location)
			{
				ApplyColor(_colors[i].color);
				return;
			}
		}
	}

	private void ApplyColor(Color color)
	{
		for (int i = 0, n = _particles.Length; i < n; i++)
		{
			var main = _particles[i].main;
			main.startColor = color;
		}
	}
}
