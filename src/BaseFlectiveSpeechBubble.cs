using UnityEngine;

/// <summary>
/// A speech bubble that shows a localized line and is kept next to its owner by a positioner.
/// </summary>
public abstract class BaseFlectiveSpeechBubble : BaseSpeechBubble
{
	[SerializeField]
	protected BaseSpeechBubblePositioner	_positioner;

	public abstract void Show(string localizationKey);

	public abstract void UpdateContent(string localizationKey);

	/// <summary>
	/// The bubble follows this transform from now on.
	/// </summary>
	public void SetPositionerOwner(Transform owner)
	{
		_positioner.owner = owner;
	}

	protected override void InitInternal()
	{
		base.InitInternal();
		_positioner.Init();
	}
}
