/*
 * Keeps a ground-evaporation effect where the eye beam meets the surface. Awake spawns a row of
 * particle systems centred on this object. Each frame, UpdatePosition samples the surface from the
 * beam root along its rotated down direction and moves this object to that point. FollowGround
 * then drops each particle system onto the surface under it. Enabling and disabling fire the ray
 * animator's Appear and Disappear triggers and switch emission on or off.
 */
using UnityEngine;
using SC.Math;
using DALRITRO.Utilities;

namespace EyeBossInternal
{
public class EyeBeamGroundEvaporation : MonoBehaviour
{
	const float kRaycastDistance = 5f;

	[SerializeField]
	private ParticleSystem _prefab;

	[SerializeField]
	private int _count;

	[SerializeField]
	private Transform _beamRoot;

	[SerializeField]
	private Vector2 _smoothing = new Vector2(.5f, .1f);

	[SerializeField]
	private Animator _rayAnimator;

	private Transform _transform;
	private ParticleSystem.EmissionModule[] _particleEmissions;
	private Transform[] _particlesTransforms;

	private static readonly int kAppearTriggerHash = Animator.StringToHash("Appear");
	private static readonly int kDisappearTriggerHash = Animator.StringToHash("Disappear");
	private static readonly Vector2 kVector2Down = Vector2.down;

	private void Awake()
	{
		_transform = transform;
		InitParticles();
	}

	private void OnEnable()
	{
		_rayAnimator.SetTrigger(kAppearTriggerHash);
		SetParticlesState(true);
		// The position snaps without smoothing so that a re-enabled effect does not glide in from
		// where it last was.
		UpdatePosition(false);
	}

	private void OnDisable()
	{
		_rayAnimator.SetTrigger(kDisappearTriggerHash);
		SetParticlesState(false);
	}

	private void Update()
	{
		UpdatePosition();
		FollowGround();
	}

	private void InitParticles()
	{
		ParticleSystem.ShapeModule shapeModule = _prefab.shape;
		float shapeRadius = shapeModule.radius;

		_particlesTransforms = new Transform[_count];
		_particleEmissions = new ParticleSystem.EmissionModule[_count];

		for (int i = 0; i < _count; ++i)
		{
			ParticleSystem particles = Instantiate(_prefab, _transform);
			Transform particlesTransform = particles.transform;

			// Copies are placed one shape radius apart and centred on zero. With _count 3 and
			// radius 0.5, i - 1 gives offsets of -0.5, 0 and 0.5.
			float particleOffset = shapeRadius * (i - (_count - 1.0f) * 0.5f);
			particlesTransform.ReplaceLocalX(particleOffset);

			// EmissionModule is a struct handle to its particle system, so the stored copies let
			// SetParticlesState toggle emission later.
			_particleEmissions[i] = particles.emission;
			_particlesTransforms[i] = particlesTransform;
		}
	}

	private void UpdatePosition(bool withSmoothing = true)
	{
		float z = _beamRoot.eulerAngles.z;
		Vector3 position = _beamRoot.position;
		Vector2 direction = kVector2Down;
		direction = direction.Rotate(z);

		Vector2 position2 = position;
		// If the sample finds no surface, the effect keeps its previous position.
		if (SurfaceHelper.Sample(ref position2, direction))
		{
			Vector2 currentPosition = _transform.position;
			if (withSmoothing)
			{
				_transform.position = position2.Lerp(currentPosition, _smoothing);
			}
			else
			{
				_transform.position = position2;
			}
		}
	}

	private void FollowGround()
	{
		for (int i = 0, count = _particlesTransforms.Length; i < count; ++i)
		{
			Transform particleTransform = _particlesTransforms[i];
			Vector3 particlePosition = particleTransform.position;

			Vector2 position = particlePosition;
			SurfaceHelper.Sample(ref position, true);

			particleTransform.position = position;
		}
	}

	private void SetParticlesState(bool state)
	{
		for (int i = 0, count = _particleEmissions.Length; i < count; ++i)
		{
			_particleEmissions[i].enabled = state;
		}
	}
}
}
