/*
 * Controls one pooled bridge plank. Spawn places it and gives it a random shadow, and Connect
 * collects the ropes joined to it. Fall turns its surface into a dynamic, rotation-locked
 * rigidbody, plays particles and tears every connected rope. OnInstantiate caches references and
 * the shadow's starting height. Pushing the plank back to the pool clears the rope list, hides it
 * and resets the surface to a frozen kinematic body at its local origin, so the next Spawn starts
 * from a still plank.
 */
using System.Collections.Generic;

using DALRITRO.Utilities;

using UnityEngine;

namespace Obstacles.BridgeInternal
{

public class BridgeBar : Poolable<BridgeBar>
{
    #region Body
	#region Fields
	[SerializeField]
	private SpriteRenderer _shadow = null;

	[SerializeField]
	private ParticleSystem _particles = null;

	[SerializeField]
	private Rigidbody2D _surfaceBody = null;

	[SerializeField]
	private Transform _ropeConnection = null;

	[SerializeField]
	private SelfRainGlow _rainGlow = null;

	[SerializeField] 
	private BridgeBarVibro _vibro = null;

	private List<BridgeRope> _ropes = new List<BridgeRope>(2);
	private GameObject _gameObject = null;
	private Transform _transform = null;
	private Transform _surfaceTrasform = null;
	/// <summary>
	/// Shadow height captured at instantiation; RandomizeShadow always multiplies this stored
	/// value, so repeated spawns do not compound the scaling.
	/// </summary>
	private float _initLength = 1f;
	private float _fallTime = 0f;
	#endregion


	#region Properties
	public Rigidbody2D surfaceBody
	{
		get { return _surfaceBody; }
	}

	public Vector2 position
	{
		get { return _transform.position; }
	}

	public Vector2 ropePoint
	{
		get { return _ropeConnection.position; }
	}

	public float fallTime
	{
		get { return _fallTime; }
		set { _fallTime = value; }
	}
	#endregion
	#endregion


	#region Methods
	public override void OnInstantiate()
	{
		_gameObject = gameObject;
        _transform = transform;
		_surfaceTrasform = _surfaceBody.transform;
		_initLength = _shadow.size.y;
	}

	public override void OnPop()
	{
		_gameObject.SetActive(true);
	}

	public override void OnPush()
	{
		_ropes.ClearIfNotEmpty();
		_gameObject.SetActive(false);
		RefreshSurface();
	}

	public void Spawn(Vector2 point, BridgeObstaclePreset preset, bool hasVibro)
	{
		_transform.position = point;
		_rainGlow.Init();
		_vibro.enabled = hasVibro;
		RandomizeShadow(preset);
	}

	public void Connect(BridgeRope rope)
	{
		_ropes.Add(rope);
	}

    public void Fall(float delay = 0f)
    {
        // A positive delay defers the fall through a coroutine on this component; a delay of zero
        // or less falls at once.
        if (delay > 0f)
            CoroutineUtility.Invoke(this, FallInternal, delay);
        else
            FallInternal();
    }

	private void RandomizeShadow(BridgeObstaclePreset preset)
	{
		var alphaRange = preset.barShadowAlphaRange;
		var lengthRange = preset.barShadowLengthRange;
		_shadow.SetAlpha(alphaRange.Random());
		_shadow.SetHeight(_initLength * lengthRange.Random());
	}

	private void FallInternal()
	{
		_surfaceBody.constraints = RigidbodyConstraints2D.FreezeRotation;
		_surfaceBody.bodyType = RigidbodyType2D.Dynamic;
		_particles.Play();
		TearRopes();
	}

	private void TearRopes()
	{
		foreach (var rope in _ropes)
			rope.Tear();
	}

	private void RefreshSurface()
	{
		// Frozen and kinematic with zero velocity, the surface stays put until FallInternal
		// releases it again.
		_surfaceBody.constraints = RigidbodyConstraints2D.FreezeAll;
		_surfaceBody.bodyType = RigidbodyType2D.Kinematic;
		_surfaceBody.velocity = Vector2.zero;
		_surfaceTrasform.localPosition = Vector3.zero;
		_particles.Stop();
	}
	#endregion
}

}
