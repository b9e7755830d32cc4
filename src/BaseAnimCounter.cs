using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number shown in a text that counts up or down to each new value over a duration.
/// </summary>
public abstract class BaseAnimCounter : MonoBehaviour
{
	private const float kDefaultDuration = 0.5f;

	[SerializeField]
	protected Text _countText;

	[SerializeField]
	private float _duration = kDefaultDuration;

	private int _value;
	private int _targetValue;
	private Tween _tween;

	public float duration
	{
		get { return _duration; }
		set { _duration = value; }
	}

	public bool isAnimationEnded
	{
		get { return _tween == null || !_tween.IsActive(); }
	}

	protected virtual void Awake()
	{
	}

	/// <summary>
	/// Counts from the shown value to the given one; a running count is replaced.
	/// </summary>
	public void SetCount(int value)
	{
		_tween.KillSafe(false);
		_targetValue = value;

		if (_duration <= 0f || value == _value)
		{
			_tween = null;
			UpdateCounter(value);
			return;
		}

		float current = _value;
		_tween = DOTween.To(() => current, x =>
		{
			current = x;
			UpdateCounter(Mathf.RoundToInt(x));
		}, value, _duration)
			.OnComplete(() => UpdateCounter(_targetValue));
	}

	/// <summary>
	/// Stops a running count and shows its target at once.
	/// </summary>
	public void ForceStop()
	{
		if (isAnimationEnded)
		{
			return;
		}

		_tween.KillSafe(false);
		_tween = null;
		UpdateCounter(_targetValue);
	}

	protected virtual void UpdateCounter(int value)
	{
		_value = value;
		_countText.text = ConvertValue(value);
	}

	protected virtual string ConvertValue(int value)
	{
		return value.ToString();
	}
}
