using UnityEngine;

/// <summary>
/// The bubble's optional button prompt (a core type, so this half builds with the core).
/// </summary>
public abstract partial class BaseSpeechBubble
{
	[SerializeField, Optional]
	protected BaseTip _tip;

	/// <summary>
	/// Puts the bubble's button prompt, if it has one, into its active or passive look.
	/// </summary>
	protected void SetTipActive(bool isActive)
	{
		if (null == _tip)
		{
			return;
		}

		if (isActive)
		{
			_tip.SetActive();
		}
		else
		{
			_tip.SetPassive();
		}
	}
}
