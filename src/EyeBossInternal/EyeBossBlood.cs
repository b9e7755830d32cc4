/*
 * Drives two shader phase properties from serialized fields, and also runs in edit mode. The
 * values go to the renderer's shared material, so every renderer using that material sees the
 * change. Update writes a value only when it differs from the last one written. OnDestroy resets
 * both properties to zero so the shared material is not left altered.
 */
using UnityEngine;

namespace EyeBossInternal
{
[ExecuteInEditMode, RequireComponent(typeof(MeshRenderer))]
public class EyeBossBlood : MonoBehaviour
{
	private const float kDefaultPhase = 0f;
	private static readonly int kBloodshotPhasePropID = Shader.PropertyToID("_BloodshotPhase");
	private static readonly int kCapillaryPhasePropID = Shader.PropertyToID("_CapillaryPhase");

	[SerializeField, NormalizedRange]
	private float _bloodshotPhase;
	[SerializeField, NormalizedRange]
	private float _capillaryPhase;

	private Material _material;
	/// <summary>
	/// Both values start at -1, so the first Update writes both fields unless a phase is itself -1.
	/// </summary>
	private float _prevBloodshotPhase = -1f;
	private float _prevCapillaryPhase = -1f;

	private void Awake()
	{
		MeshRenderer renderer = GetComponent<MeshRenderer>();
		_material = renderer.sharedMaterial;
	}

	private void OnDestroy()
	{
		_material.SetFloat(kBloodshotPhasePropID, kDefaultPhase);
		_material.SetFloat(kCapillaryPhasePropID, kDefaultPhase);
	}

	private void Update()
	{
		if (_prevBloodshotPhase != _bloodshotPhase)
		{
			_prevBloodshotPhase = _bloodshotPhase;
			_material.SetFloat(kBloodshotPhasePropID, _bloodshotPhase);
		}

		if (_prevCapillaryPhase != _capillaryPhase)
		{
			_prevCapillaryPhase = _capillaryPhase;
			_material.SetFloat(kCapillaryPhasePropID, _capillaryPhase);
		}
	}
}
}
