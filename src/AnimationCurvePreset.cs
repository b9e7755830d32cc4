using UnityEngine;

/// <summary>
/// A shared animation curve asset; it stands wherever an AnimationCurve is taken.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/" + nameof(AnimationCurvePreset), fileName = nameof(AnimationCurvePreset))]
public class AnimationCurvePreset : ScriptableObject
{
	[SerializeField]
	private AnimationCurve _curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	public static implicit operator AnimationCurve(AnimationCurvePreset preset)
	{
		return preset._curve;
	}
}
