/*
 * A bubble whose text comes from a localization key, applied through a Localizable component that
 * InitInternal attaches to the target. Every update stores the key. The text refreshes at once
 * only while the bubble is shown; otherwise ShowInternal applies the stored key when it next
 * appears.
 */
using UnityEngine;
using UnityEngine.UI;

using Localization;


public abstract class FlectiveSpeechBubble<T>: BaseFlectiveSpeechBubble where T: MonoBehaviour
{
	[SerializeField]
	protected T _localizableTarget;


	private string _localizationKey;

	private Localizable _localizable;


	protected override void InitInternal()
	{
		base.InitInternal();

		AttachLocalizableComponent();
	}


	protected override bool ShowInternal()
	{
		if (base.ShowInternal())
		{
			_localizable.Refresh(_localizationKey);
			return true;
		}
		return false;
	}
		

	public override void UpdateContent(string localizationKey)
	{
		if (_isShown)
		{
			_localizationKey = localizationKey;
			_localizable.Refresh(localizationKey);
		}
		else
		{
			_localizationKey = localizationKey;
		}
	}


	public override void Show(string localizationKey)
	{
		_localizationKey = localizationKey;
		Show();
	}


	private void AttachLocalizableComponent()
	{
		_localizable = LocalizableHelper.Attach<Localizable>(_localizableTarget, null);
	}
}
