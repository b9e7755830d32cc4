using UnityEngine;

/// <summary>
/// A shared easing curve, given to tweens with SetEase(preset.curve).
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/" + nameof(EaseCurvePreset), fileName = nameof(EaseCurvePreset))]
public class EaseCurvePreset : ScriptableObject
{
	[SerializeField]
	private AnimationCurve _curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	public AnimationCurve curve
	{
		get { return _curve; }
	}
}
