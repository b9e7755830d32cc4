/*
 * Runs a full-screen image effect on this camera through a material, and animates the material's
 * _Force value to make a flash. The component stays disabled, so no blit happens, except while a
 * flash sequence runs. The first tween enables it and raises force from 0 to 1; the second lowers
 * force back to 0 and disables it.
 */
namespace DDB
{
	using DG.Tweening;
	using DALRITRO.Utilities;
	using UnityEngine;

	[ExecuteInEditMode]
	[RequireComponent(typeof(Camera))]
	public class DDB_FlashRays : MonoBehaviour
	{
		private const float kMinForce = 0f;
		private const float kMaxForce = 1f;

		[SerializeField]
		private Material _material;
		[SerializeField]
		private float _inDelay;
		[SerializeField]
		private EaseCurve _inEase = new EaseCurve(EaseCurve.Ease.Linear);
		[SerializeField]
		private float _inDuration = 1f;
		[SerializeField]
		private float _outDelay;
		[SerializeField]
		private EaseCurve _outEase = new EaseCurve(EaseCurve.Ease.Linear);
		[SerializeField]
		private float _outDuration = 0.32f;

		private Tween _tween;

		private static readonly int kForcePropID = Shader.PropertyToID("_Force");

		private void Awake()
		{
			// Starting disabled keeps OnRenderImage from being called until a flash begins.
			enabled = false;

			_material.SetFloat(kForcePropID, kMinForce);
		}

		private void OnRenderImage(RenderTexture source, RenderTexture destination)
		{
			Graphics.Blit(source, destination, _material);
		}

		public void Flash()
		{
			var force = kMinForce;
			var inTween = DOTween.To(() => force, x =>
			{
				force = x;
				_material.SetFloat(kForcePropID, force);
			}, kMaxForce, _inDuration).SetEase(_inEase).SetDelay(_inDelay).OnStart(() => enabled = true);
			var outTween = DOTween.To(() => force, x =>
			{
				force = x;
				_material.SetFloat(kForcePropID, force);
			}, kMinForce, _outDuration).SetEase(_outEase).SetDelay(_outDelay).OnComplete(() => enabled = false);

			// Any running flash is completed before the new sequence replaces it.
			_tween.CompleteSafe();
			_tween = DOTween.Sequence().Append(inTween).Append(outTween);
		}
	}
}
