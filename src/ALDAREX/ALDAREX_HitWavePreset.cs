/*
 * Tuning asset for the hit wave: piece count, sorting order, per-piece timing, gap and offset, the
 * scale range and target angle each piece animates through, a damager delay factor and
 * camera-target timings. HitWavePiece reads ease, scaleEase, scaleRange, duration and rotation.
 * Every property is a plain getter except rotation.
 */
using UnityEngine;

namespace ALDAREX
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Race/Boss/Final/HitWavePreset", fileName = "HitWavePreset")]
	public class ALDAREX_HitWavePreset : ScriptableObject
	{
		#region Variables

		private static readonly Vector3 kVector3Forward = Vector3.forward;

		[SerializeField]
		private int			_startSortingOrder		= 67;
		[SerializeField]
		private EaseCurve	_ease					= EaseCurve.Default;
		[SerializeField]
		private EaseCurve	_scaleEase				= EaseCurve.Default;
		[SerializeField]
		private FloatRange	_scaleRange				= new FloatRange(0.5f, 1.0f);
		[SerializeField]
		private float		_duration				= 0.5f;
		[SerializeField]
		private float		_angle					= 75.0f;
		[SerializeField]
		private float		_perPieceDelay			= 0.1f;
		[SerializeField]
		private float		_perPieceGap			= 0.1f;
		[SerializeField]
		private int			_pieceCount				= 20;
		[SerializeField]
		private float		_offset					= 0.25f;

		[NormalizedRange]
		[SerializeField]
		private float		_damagerDelayFactor		= 0.3f;

		[Header("Camera")]
		[SerializeField]
		private float		_cameraTargetOffset		= 2.9f;
		[SerializeField]
		private float		_cameraTargetInfluence	= 4.0f;
		[SerializeField]
		private float		_cameraTargetInDuration	= 2.0f;
		/// <summary>
		/// No initializer, so it is 0 unless set in the asset.
		/// </summary>
		[SerializeField]
		private float		_cameraTargetInDelay;
		[SerializeField]
		private float		_cameraTargetOutDuration= 2.0f;
		/// <summary>
		/// No initializer, so it is 0 unless set in the asset.
		/// </summary>
		[SerializeField]
		private float		_cameraTargetOutDelay;

		#endregion
		#region Properties

		public int			startSortingOrder		{ get { return _startSortingOrder; } }
		public EaseCurve	ease					{ get { return _ease; } }
		public EaseCurve	scaleEase				{ get { return _scaleEase; } }
		public FloatRange	scaleRange				{ get { return _scaleRange; } }
		public float		duration				{ get { return _duration; } }
		public float		perPieceDelay			{ get { return _perPieceDelay; } }
		public float		perPieceGap				{ get { return _perPieceGap; } }
		/// <summary>
		/// Built anew from _angle on each read. There is no randomness, so every piece rotates to
		/// the same target.
		/// </summary>
		public Quaternion	rotation				{ get { return Quaternion.AngleAxis(_angle, kVector3Forward); } }
		public int			pieceCount				{ get { return _pieceCount; } }
		public float		offset					{ get { return _offset; } }
		public float		damagerDelayFactor		{ get { return _damagerDelayFactor; } }
		public float		cameraTargetOffset		{ get { return _cameraTargetOffset; } }
		public float		cameraTargetInfluence	{ get { return _cameraTargetInfluence; } }
		public float		cameraTargetInDuration	{ get { return _cameraTargetInDuration; } }
		public float		cameraTargetInDelay		{ get { return _cameraTargetInDelay; } }
		public float		cameraTargetOutDuration	{ get { return _cameraTargetOutDuration; } }
		public float		cameraTargetOutDelay	{ get { return _cameraTargetOutDelay; } }

		#endregion
	}
} 
