/*
 * Holds fence obstacle settings: fence length, stake and lath sizing, thrown-part physics ranges,
 * and vegetable and scarecrow prefabs with their pool sizes and layout values. Each private
 * serialized field has a public [NonSerialized] twin, which the CopySerialized override of
 * BasePreset fills in one pass. The twins form the public surface and hold only default values
 * until that copy runs. scarecrowCount is the only value computed on read.
 */
using System;
using Obstacles.FenceInternal;
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(
	menuName = "ScriptableObjects/Race/Obstacles/FenceObstaclePreset",
	fileName = "FenceObstaclePreset"
)]
public class FenceObstaclePreset : BasePreset
{
	[SerializeField]
	private FloatRange _lengthRange = new FloatRange(2f, 4f);

	[Header("Fence")]
	[SerializeField, NormalizedRange]
	private float _stakeHitAudioProbability = 0.7f;
	[SerializeField]
	private float _stakeGap = 0.1f;
	[SerializeField]
	private FloatRange _stakeDigRange = new FloatRange(0f, 0.4f);
	[SerializeField]
	private FloatRange _stakeAngleRange = new FloatRange(-5f, 5f);
	[SerializeField]
	private int _stakeLathRatio = 2;
	[SerializeField]
	private float _lathExtraLength = 0.02f;
	[SerializeField]
	private float _lathTopHeight = 0.04f;
	[SerializeField]
	private float _lathBottomHeight = 0.02f;

	[Header("Fence throw")]
	[SerializeField, Range(0f, 1f)]
	private float _partThrowProbability = 0.5f;
	[SerializeField]
	private FloatRange _partThrowSpeedRange = new FloatRange(2f, 4f);
	[SerializeField]
	private FloatRange _partThrowAngleRange = new FloatRange(5f, 20f);
	[SerializeField]
	private FloatRange _partThrowTorqueRange = new FloatRange(5f, 15f);

	[Header("Vegetables")]
	[SerializeField]
	private Vegetable[] _vegetablePrefabs;

	/// <summary>
	/// Pool sizes are copied as they are, and nothing here checks them against the lengths of the
	/// prefab arrays.
	/// </summary>
	[SerializeField]
	private int _vegetablePoolSize = 15;

	[SerializeField]
	private int _vegetableStartOrder = 2;

	[SerializeField]
	private int _vegetableOrderCount = 3;

	[SerializeField]
	private FloatRange _vegetableAreaFactorRange = new FloatRange(1f, 1.2f);

	[Header("Scarecrow")]

	[SerializeField]
	private Scarecrow[] _scarecrowPrefabs;

	[SerializeField]
	private int _scarecrowPoolSize = 4;

	[SerializeField]
	private int[] _scarecrowCounts = new[]{ 0, 1, 1, 1, 1, 2, 2 };

	/// <summary>
	/// Returns 1 when the list is null or empty. Otherwise it takes Random() from the list, and
	/// since the default list contains 0, a result of zero is possible there, unlike with the
	/// fallback.
	/// </summary>
	public int scarecrowCount
	{
		get
		{
			if (_scarecrowCounts.IsNullOrEmpty()) return 1;
			return _scarecrowCounts.Random();
		}
	}

	/// <summary>
	/// Range limits this value and the hands probability below to 0..1 in the Inspector.
	/// _stakeHitAudioProbability uses NormalizedRange instead.
	/// </summary>
	[SerializeField, Range(0f, 1f)]
	private float _scarecrowHeadProbability = 0.7f;

	[SerializeField, Range(0f, 1f)]
	private float _scarecrowHandsProbability = 0.5f;

	[SerializeField]
	private FloatRange _scarecrowAngleRange = new FloatRange(-5f, 5f);

	/// <summary>
	/// Unity neither saves nor shows these twin fields. They stay 0, null or default until
	/// CopySerialized copies the private values into them.
	/// </summary>
	[NonSerialized]
	public FloatRange lengthRange;
	[NonSerialized]
	public float stakeHitAudioProbability;
	[NonSerialized]
	public float stakeGap;
	[NonSerialized]
	public FloatRange stakeDigRange;
	[NonSerialized]
	public FloatRange stakeAngleRange;
	[NonSerialized]
	public int stakeLathRatio;
	[NonSerialized]
	public float lathExtraLength;
	[NonSerialized]
	public float lathTopHeight;
	[NonSerialized]
	public float lathBottomHeight;
	[NonSerialized]
	public float partThrowProbability;
	[NonSerialized]
	public FloatRange partThrowSpeedRange;
	[NonSerialized]
	public FloatRange partThrowAngleRange;
	[NonSerialized]
	public FloatRange partThrowTorqueRange;
	/// <summary>
	/// Receives the same array object as _vegetablePrefabs, not a copy, so an edit through either
	/// one reaches the other.
	/// </summary>
	[NonSerialized]
	public Vegetable[] vegetablePrefabs;
	[NonSerialized]
	public int vegetablePoolSize;
	[NonSerialized]
	public int vegetableStartOrder;
	[NonSerialized]
	public int vegetableOrderCount;
	[NonSerialized]
	public FloatRange vegetableAreaFactorRange;
	[NonSerialized]
	public Scarecrow[] scarecrowPrefabs;
	[NonSerialized]
	public int scarecrowPoolSize;
	[NonSerialized]
	public float scarecrowHeadProbability;
	[NonSerialized]
	public float scarecrowHandsProbability;
	[NonSerialized]
	public FloatRange scarecrowAngleRange;

	/// <summary>
	/// Copies each serialized field into its twin in one pass. The two prefab arrays end up shared
	/// by reference with their private fields.
	/// </summary>
	protected override bool CopySerialized()
	{
		lengthRange = _lengthRange;
		stakeHitAudioProbability = _stakeHitAudioProbability;
		stakeGap = _stakeGap;
		stakeDigRange = _stakeDigRange;
		stakeAngleRange = _stakeAngleRange;
		stakeLathRatio = _stakeLathRatio;
		lathExtraLength = _lathExtraLength;
		lathTopHeight = _lathTopHeight;
		lathBottomHeight = _lathBottomHeight;
		partThrowProbability = _partThrowProbability;
		partThrowSpeedRange = _partThrowSpeedRange;
		partThrowAngleRange = _partThrowAngleRange;
		partThrowTorqueRange = _partThrowTorqueRange;
		vegetablePrefabs = _vegetablePrefabs;
		vegetablePoolSize = _vegetablePoolSize;
		vegetableStartOrder = _vegetableStartOrder;
		vegetableOrderCount = _vegetableOrderCount;
		vegetableAreaFactorRange = _vegetableAreaFactorRange;
		scarecrowPrefabs = _scarecrowPrefabs;
		scarecrowPoolSize = _scarecrowPoolSize;
		scarecrowHeadProbability = _scarecrowHeadProbability;
		scarecrowHandsProbability = _scarecrowHandsProbability;
		scarecrowAngleRange = _scarecrowAngleRange;
		return true;
	}
}
