using System.Collections.Generic;
using UnityEngine;

namespace WunderCameraExtra
{
	/// <summary>
	/// Shakes the camera view. A shake swings back and forth in steps spread over its duration;
	/// each step goes the other way and loses dampingStrengthPerStep percent of the previous
	/// step's force. Running shakes add up; the offset moves the rendering camera only, after the
	/// camera has been fitted, so the camera rig itself never drifts.
	/// </summary>
	public class WunderCameraShaker : BaseWunderCameraEffector
	{
		private class Shaking
		{
			public Vector2 force;
			public int steps;
			public float duration;
			public float damping;
			public float startTime;
			public bool randomized;
			public float[] angles;
		}

		private readonly List<Shaking> _shakings = new List<Shaking>();

		public void Shake(Vector2 force, int steps = 5, float durationInSeconds = 1f, float dampingStrengthPerStep = 15f, float delayInSeconds = 0f, bool shakeHorizontal = false, bool randomized = false)
		{
			var shaking = new Shaking();
			// A horizontal shake swaps the axes of the force.
			shaking.force = shakeHorizontal ? new Vector2(force.y, force.x) : force;
			shaking.steps = Mathf.Max(1, steps);
			shaking.duration = durationInSeconds;
			shaking.damping = Mathf.Clamp01(dampingStrengthPerStep * 0.01f);
			shaking.startTime = Time.time + delayInSeconds;
			shaking.randomized = randomized;

			if (randomized)
			{
				// Each step swings along its own random direction.
				shaking.angles = new float[shaking.steps];
				for (int i = 0; i < shaking.steps; ++i)
				{
					shaking.angles[i] = Random.Range(0f, 360f);
				}
			}

			_shakings.Add(shaking);
		}

		/// <summary>
		/// Replacing stops the shakes running now; otherwise the new one is added to them.
		/// </summary>
		public void Shake(WunderCameraShakerPreset preset, bool replace = true)
		{
			Shake(preset, 1f, replace);
		}

		/// <summary>
		/// The preset's force is scaled by the factor.
		/// </summary>
		public void Shake(WunderCameraShakerPreset preset, float factor)
		{
			Shake(preset, factor, true);
		}

		private void Shake(WunderCameraShakerPreset preset, float factor, bool replace)
		{
			if (replace)
			{
				_shakings.Clear();
			}

			Shake(preset.force * factor, preset.steps, preset.durationInSeconds, preset.dampingStrengthPerStep,
				preset.delayInSeconds, preset.shakeHorizontal, preset.randomized);
		}

		public override void Apply()
		{
			if (0 == _shakings.Count)
			{
				return;
			}

			float time = Time.time;
			Vector2 offset = Vector2.zero;

			for (int i = _shakings.Count - 1; i >= 0; --i)
			{
				Shaking shaking = _shakings[i];
				float elapsed = time - shaking.startTime;

				if (elapsed < 0f)
				{
					continue;
				}

				if (elapsed >= shaking.duration)
				{
					_shakings.RemoveAt(i);
					continue;
				}

				offset += Evaluate(shaking, elapsed);
			}

			Transform cameraTransform = _master.slave.cameraTransform;
			cameraTransform.position += (Vector3)offset;
		}

		private static Vector2 Evaluate(Shaking shaking, float elapsed)
		{
			float stepProgress = elapsed / shaking.duration * shaking.steps;
			int step = Mathf.Min((int)stepProgress, shaking.steps - 1);
			float inStep = stepProgress - step;

			float amplitude = Mathf.Pow(1f - shaking.damping, step) * Mathf.Sin(inStep * Mathf.PI);
			Vector2 force = shaking.force;

			if (shaking.randomized)
			{
				force = Quaternion.Euler(0f, 0f, shaking.angles[step]) * force;
			}
			else if (step % 2 == 1)
			{
				force = -force;
			}

			return force * amplitude;
		}
	}
}
