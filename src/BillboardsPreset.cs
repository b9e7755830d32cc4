/*
 * Holds the tuning values for billboards, their wire and its sockets as a ScriptableObject asset
 * edited in the Inspector. Each value lives twice: a private serialized field with a default, and
 * a public non-serialized field that runtime code reads. The CopySerialized override moves every
 * serialized value into its public counterpart, so the public fields only reflect the asset after
 * that method has run.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/BillboardsPreset", fileName = "BillboardsPreset")]
public class BillboardsPreset : BasePreset
{
	/// <summary>
	/// Unity does not save NonSerialized fields, so these stay at their type defaults until
	/// CopySerialized fills them.
	/// </summary>
	[System.NonSerialized] public Vector2 beginOffset;
	[System.NonSerialized] public Vector2 endOffset;

	[System.NonSerialized] public float billboardSpawnOffset;

	[System.NonSerialized] public float wireHangForce;
	[System.NonSerialized] public float wireBeginSmoothFactor;
	[System.NonSerialized] public float wireMiddleSmoothFactor;
	[System.NonSerialized] public float wireShakeForce;
	[System.NonSerialized] public float wireShakeSpeed;
	[System.NonSerialized] public WireTearing normalTearing;
	[System.NonSerialized] public WireTearing fastTearing;

	[System.NonSerialized] public float socketSpawnOffset;
	[System.NonSerialized] public FloatRange socketSpawnDelayRange;
	[System.NonSerialized] public FloatRange socketHeightRange;


	/// <summary>
	/// Assigns each of the twelve public fields from its serialized twin and always returns true.
	/// </summary>
	protected override bool CopySerialized()
	{
		beginOffset = _beginOffset;
		endOffset   = _endOffset;

		billboardSpawnOffset = _billboardSpawnOffset;

		wireHangForce          = _wireHangForce;
		wireBeginSmoothFactor  = _wireBeginSmoothFactor;
		wireMiddleSmoothFactor = _wireMiddleSmoothFactor;
		wireShakeForce         = _wireShakeForce;
		wireShakeSpeed         = _wireShakeSpeed;

		// WireTearing is a struct, so these assignments copy its values, and changes to the public
		// copy leave the serialized field untouched.
		normalTearing = _normalTearing;
		fastTearing   = _fastTearing;

		socketSpawnOffset     = _socketSpawnOffset;
		socketSpawnDelayRange = _socketSpawnDelayRange;
		socketHeightRange     = _socketHeightRange;

		return true;
	}


	////////////////////////////////////////////////////////////////////////////////
	// data
	[System.Serializable]
	public struct WireTearing
	{
		[SerializeField] public float strainDuration;
		[SerializeField] public float shakeDuration;

		[SerializeField] public float tearDelay;
		[SerializeField] public float tearSpeed;


		public WireTearing(float strainDuration, float shakeDuration, float tearDelay, float tearSpeed)
		{
			this.strainDuration = strainDuration;
			this.shakeDuration  = shakeDuration;
			this.tearDelay      = tearDelay;
			this.tearSpeed      = tearSpeed;
		}
	}


	[Header("Positioning")]
	[SerializeField] private Vector2 _beginOffset = new Vector2(-2f, 0.5f);
	[SerializeField] private Vector2 _endOffset   = new Vector2(0f, 0.1f);


	[Header("Billboards")]
	[SerializeField] private float _billboardSpawnOffset = 0.1f;


	[Header("Wire")]
	[SerializeField] private float _wireHangForce          = -1f;
	[SerializeField] private float _wireBeginSmoothFactor  = 0.25f;
	[SerializeField] private float _wireMiddleSmoothFactor = 0.5f;
	[SerializeField] private float _wireShakeForce         = 0.25f;
	[SerializeField] private float _wireShakeSpeed         = 1f;

	[Header("Wire tearing")]
	[SerializeField] private WireTearing _normalTearing = new WireTearing(0.5f, 0.5f, 1f, 10f);
	/// <summary>
	/// Compared with the normal case: strain and shake 0.1 instead of 0.5, no tear delay, tear
	/// speed 12 instead of 10.
	/// </summary>
	[SerializeField] private WireTearing _fastTearing   = new WireTearing(0.1f, 0.1f, 0f, 12f);


	[Header("Socket")]
	[SerializeField] private float _socketSpawnOffset     = 0.5f;
	[SerializeField] private FloatRange _socketSpawnDelayRange = new FloatRange(8f, 24f);
	[SerializeField] private FloatRange _socketHeightRange     = new FloatRange(-0.2f, 0f);
}
