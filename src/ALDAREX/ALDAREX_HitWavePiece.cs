/*
 * One animated piece of a hit wave. Init caches the preset and starting rotation and hides the
 * piece. Run kills the previous tweens and resets X scale to the range minimum and rotation to the
 * start. After the delay it grows X scale to the maximum while rotating to the preset angle. Piece
 * and shadow are shown when the rotation tween starts and hidden when it completes.
 */
using DALRITRO.Utilities;
using DG.Tweening;
using UnityEngine;

namespace ALDAREX
{
	public class ALDAREX_HitWavePiece : MonoBehaviour
	{
		#region Variables

		[SerializeField]
		private SpriteRenderer	_piece		= null;
		[SerializeField]
		private SpriteRenderer	_shadow		= null;

		private Transform		_pieceTransform;
		private ALDAREX_HitWavePreset _preset;
		private Tween			_angleTween;
		private Tween			_scaleTween;
		private Quaternion		_startRotation;

		#endregion
		#region Public Functions

		public void Init(int order, ALDAREX_HitWavePreset preset)
		{
			_preset						= preset;
			// Only the piece's sorting order is set; the shadow's order is left as it was.
			_piece.sortingOrder			= order;
			_pieceTransform				= _piece.transform;
			_startRotation				= _pieceTransform.localRotation;
			Hide();
		}

		public void Run(float delay)
		{
			EaseCurve ease		= _preset.ease;
			float d				= _preset.duration;
			Quaternion angle	= _preset.rotation;
			FloatRange scale	= _preset.scaleRange;
			float min			= scale.min;
			float max			= scale.max;

			_angleTween.KillSafe(false);
			_scaleTween.KillSafe(false);
			// Resetting before tweening makes every Run start from the same pose. With the default
			// range, the piece grows from 0.5 to 1.0 width.
			_pieceTransform.RescaleLocalX(min);
			_pieceTransform.localRotation = _startRotation;
			_scaleTween = _pieceTransform.DOScaleX(max, d).SetDelay(delay).SetEase(_preset.scaleEase);
			_angleTween = _pieceTransform.DOLocalRotateQuaternion(angle, d).SetDelay(delay).SetEase(ease).OnStart(Show).OnComplete(Hide);
		}

		#endregion
		#region Private Functions

		private void Show()
		{
			_piece.enabled	= true;
			_shadow.enabled	= true;
		}

		private void Hide()
		{
			_piece.enabled	= false;
			_shadow.enabled	= false;
		}

		#endregion
	}
}
