/*
 * Animates a termite inside a local-space rectangle. Move runs an endless crawl with sideways sine
 * sway, and Die stops it and plays a timed, spinning fall. Init must come before Move or Die
 * because both coroutines read the preset and area.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests
{
	using static RandomUtility;

	public class RareTreeTermite : MonoBehaviour
	{
		private Transform _transform;
		private RareTreePreset _preset;
		private Coroutine _moveCoroutine;
		private Coroutine _fallCoroutine;
		private Rect _area;

		private void Awake()
		{
			_transform = transform;
		}

		public void Init(RareTreePreset preset, Rect area)
		{
			_preset = preset;
			_area = area;
		}

		public void Die()
		{
			// Stopping first keeps the crawl and any earlier fall from running alongside the new
			// fall.
			Stop();
			_fallCoroutine = StartCoroutine(FallCoroutine());
		}

		public void Move()
		{
			_moveCoroutine = StartCoroutine(MoveCoroutine());
		}

		public void Stop()
		{
			CoroutineUtility.StopCoroutineSafe(this, ref _moveCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _fallCoroutine);
		}

		private IEnumerator MoveCoroutine()
		{
			var preset = _preset.termites;
			float yPos = Random.Range(_area.yMin, _area.yMax);
			float speed = minusOneOrOne * preset.speed;
			while (true)
			{
				float prevDx = 0f;
				float time = 0f;
				float period = preset.period;
				float amplitude = preset.amplitude;
				// Inset by amplitude so the sway of up to amplitude either side stays inside the
				// area.
				float xPos = Random.Range(_area.xMin + amplitude, _area.xMax - amplitude);
				_transform.localPosition = new Vector3(xPos, yPos);
				while (_area.Contains(_transform.localPosition))
				{
					float deltaTime = Time.deltaTime;
					float dx = Mathf.Sin(time * period) * amplitude;
					float dy = speed * deltaTime;
					// Heading follows this frame's displacement; a dy of 0.1 with a sideways step
					// of 0.1 gives 45 degrees.
					float zRot = Mathf.Atan2(dy, dx - prevDx) * Mathf.Rad2Deg;
					yPos = _transform.localPosition.y;
					_transform.eulerAngles = new Vector3(0, 0, zRot);
					_transform.localPosition = new Vector3(xPos + dx, yPos + dy);
					time += deltaTime;
					prevDx = dx;
					yield return null;
				}
				// After leaving the area, the termite restarts just inside the top edge heading
				// down or the bottom edge heading up; the 0.001 inset keeps Contains true.
				if (trueOrFalse)
				{
					yPos = _area.yMax - 0.001f;
					speed = -preset.speed;
				}
				else
				{
					yPos = _area.yMin + 0.001f;
					speed = preset.speed;
				}
				yield return null;
			}
		}

		private IEnumerator FallCoroutine()
		{
			var rotationAxis = Vector3.forward;
			var preset = _preset.termites;
			float speed = 0f;
			float maxSpeed = preset.fallSpeed;
			// Time for an average of half fallSpeed to cover fallDistance: distance 3 at speed 6
			// gives one second.
			float fallTime = 2f * preset.fallDistance / maxSpeed;
			float acceleration = preset.fallAcceleration;
			float endTime = Time.time + fallTime;
			float rotation = minusOneOrOne * preset.fallRotation;
			while (Time.time < endTime)
			{
				float deltaTime = Time.deltaTime;
				speed += acceleration * deltaTime;
				speed = Mathf.Min(speed, maxSpeed);
				var translation = new Vector3(0f, -speed * deltaTime);

				_transform.Translate(translation);
				_transform.Rotate(rotationAxis, rotation * deltaTime);
				yield return null;
			}
		}
	}
}
