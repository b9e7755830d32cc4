/*
 * Asset of tree-fall settings. Every getter except fallCurve and contactTime draws a new random
 * value on each read, so two reads of the same property can differ. Rotations are around z only.
 */
using UnityEngine;
using DALRITRO.Utilities;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/TreefallPreset")]
public class TreefallPreset : ScriptableObject
{
	[SerializeField]
	private AnimationCurve _fallCurve = default;
	public AnimationCurve fallCurve { get { return _fallCurve; } }

	[SerializeField, NormalizedRange]
	private float _contactTime = 1.0f;
	public float contactTime { get { return _contactTime; } }

	[SerializeField]
	private FloatRange _startAngleRange = new FloatRange(-25f, -15f);
	public Vector3 startRotation { get { float angle = _startAngleRange.Random(); return new Vector3(0f, 0f, angle); } }

	[SerializeField]
	private FloatRange _endAngleRange = new FloatRange(-97f, -87f);
	public Vector3 endRotation { get { float angle = _endAngleRange.Random(); return new Vector3(0f, 0f, angle); } }

	[SerializeField]
	private FloatRange _branchXPosition = new FloatRange(0.1f, 0.25f);
	public float branchXPosition { get { return _branchXPosition.Random(); } }

	[SerializeField]
	private FloatRange _branchYPosition = new FloatRange(1f, 3f);

	[SerializeField]
	private FloatRange _branchYOffset = new FloatRange(0.4f, 0.8f);
	/// <summary>
	/// Example: index 2, a base draw of 1.5 and an offset draw of 0.6 give 1.5 + 2 × 0.6 = 2.7.
	/// </summary>
	public float GetBranchYPosition(int index) { return _branchYPosition.Random() + index * _branchYOffset.Random(); }
	
	[SerializeField]
	private IntRange _branchOrder = new IntRange(-1, 1);
	/// <summary>
	/// A coin flip picks either min or max, never a value between them; the defaults give -1 or 1.
	/// </summary>
	public int branchOrder { get { return RandomUtility.trueOrFalse ? _branchOrder.min : _branchOrder.max; } }

	[SerializeField]
	private Sprite[] _branchSprites = new Sprite[0];
	/// <summary>
	/// Returns null when the array is empty.
	/// </summary>
	public Sprite branchSprite { get { return _branchSprites.Length > 0 ? _branchSprites.Random() : null; } }
	
	[SerializeField]
	private Sprite[] _crownSprites = new Sprite[0];
	public Sprite crownSprite { get { return _crownSprites.Length > 0 ? _crownSprites.Random() : null; } }
}
