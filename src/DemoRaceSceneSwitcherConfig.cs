/*
 * Demo scene switcher settings that copy the audio fade timing from the usual config and use the
 * demo eclipse preset instead of the usual one.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/SceneSwitcher/Demo", fileName = "DemoRaceSceneSwitcherConfig")]
public class DemoRaceSceneSwitcherConfig : BaseRaceSceneSwitcherConfig
{
	[SerializeField] private RaceSceneSwitcherConfig _usualConfig;
	[SerializeField] private ColorReference _demoEclipseOpaqueColor = Color.white;
	[SerializeField] private EclipsePreset _demoEclipsePreset;

	private bool _isSubscribed;

	/// <summary>
	/// If the usual config is not deserialized yet, this subscribes to its onDeserialized and
	/// returns false. Once it is deserialized, the values are copied and the subscription is
	/// dropped. _isSubscribed keeps the handler from being added twice or removed when absent.
	/// </summary>
	protected override bool CopySerialized()
	{
		if (_usualConfig.isDeserialized)
		{
			audioFadeDelay = _usualConfig.audioFadeDelay;
			audioFadeDuration = _usualConfig.audioFadeDuration;
			eclipsePreset = _demoEclipsePreset;
			Unsubscribe();
			return true;
		}

		Subscribe();
		return false;
	}

	private void Subscribe()
	{
		if (!_isSubscribed)
		{
			_usualConfig.onDeserialized += AfterDeserialize;
			_isSubscribed = true;
		}
	}

	private void Unsubscribe()
	{
		if (_isSubscribed)
		{
			_usualConfig.onDeserialized -= AfterDeserialize;
			_isSubscribed = false;
		}
	}
}
