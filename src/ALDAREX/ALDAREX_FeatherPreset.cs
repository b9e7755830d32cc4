/*
 * ScriptableObject asset with the timings, eases and scale factors that the feather reads for its
 * prepare, pre-shot and shot phases. Every property is a plain getter except shotRotation, which
 * builds a new randomly tilted rotation.
 */
using UnityEngine;

namespace ALDAREX
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Race/Boss/Final/FeatherPreset", fileName = "FeatherPreset")]
	public class ALDAREX_FeatherPreset : ScriptableObject
	{
		#region Variables

		/// <summary>
		/// Axis for shotRotation. Turning around Z keeps the tilt in the 2D sprite plane.
		/// </summary>
		private static readonly Vector3 kForward = Vector3.forward;

		//	Prepare
		[Header("Prepare")]
		[SerializeField]
		private EaseCurve	_prepareAlphaEase		= EaseCurve.Default;
		[SerializeField]
		private EaseCurve	_prepareScaleEase		= EaseCurve.Default;
		[SerializeField]
		private EaseCurve	_prepareHorizontalEase	= EaseCurve.Default;
		[SerializeField]
		private EaseCurve	_prepareVerticalEase	= EaseCurve.Default;
		[SerializeField]
		private EaseCurve	_prepareAngleEase		= EaseCurve.Default;
		[SerializeField]
		private float		_prepareDuration		= 2.0f;
		[SerializeField]
		private float		_prepareDelay			= 0.25f;

		//	Pre-shot
		[Header("Pre-shot")]
		[SerializeField]
		private EaseCurve	_preshotEase			= EaseCurve.Default;
		[SerializeField]
		private float		_preshotScale			= 0.707f;
		[NormalizedRange]
		[SerializeField]
		private float		_preshotDelayFactor		= 0.4f;
		[SerializeField]
		private float		_preshotDuration		= 0.1f;

		//	Shot
		[Header("Shot")]
		[SerializeField]
		private FloatRange	_shotAngle				= new FloatRange(-4.0f, 4.0f);
		[SerializeField]
		private EaseCurve	_shotAngleEase			= EaseCurve.Default;
		[SerializeField]
		private EaseCurve	_shotEase				= EaseCurve.Default;
		[SerializeField]
		private float		_shotDuration			= 0.25f;
		[SerializeField]
		private float		_shotDelay				= 0.05f;

		#endregion
		#region Properties

		public EaseCurve	prepareAlphaEase		{ get { return _prepareAlphaEase; } }
		public EaseCurve	prepareScaleEase		{ get { return _prepareScaleEase; } }
		public EaseCurve	prepareHorizontalEase	{ get { return _prepareHorizontalEase; } }
		public EaseCurve	prepareVerticalEase		{ get { return _prepareVerticalEase; } }
		public EaseCurve	prepareAngleEase		{ get { return _prepareAngleEase; } }
		public float		prepareDuration			{ get { return _prepareDuration; } }
		public float		prepareDelay			{ get { return _prepareDelay; } }

		public EaseCurve	preshotEase				{ get { return _preshotEase; } }
		public float		preshotScale			{ get { return _preshotScale; } }
		public float		preshotDelayFactor		{ get { return _preshotDelayFactor; } }
		public float		preshotDuration			{ get { return _preshotDuration; } }

		/// <summary>
		/// Each access draws a new random angle, so a caller should read it once per shot, as
		/// ShootInternal does.
		/// </summary>
		public Quaternion	shotRotation			{ get { return Quaternion.AngleAxis(_shotAngle.Random(), kForward); } }
		public EaseCurve	shotAngleEase			{ get { return _shotAngleEase; } }
		public EaseCurve	shotEase				{ get { return _shotEase; } }
		public float		shotDuration			{ get { return _shotDuration; } }
		public float		shotDelay				{ get { return _shotDelay; } }

		#endregion
	}
} 
