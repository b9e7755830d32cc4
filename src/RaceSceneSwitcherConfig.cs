/*
 * Normal scene switcher settings: copies the serialized fade delay, fade duration and eclipse
 * preset into the runtime fields.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/SceneSwitcher/Normal", fileName = "RaceSceneSwitcherConfig")]
public class RaceSceneSwitcherConfig : BaseRaceSceneSwitcherConfig
{
	[SerializeField] private float _audioFadeDelay = 2f;
	[SerializeField] private float _audioFadeDuration = 2.5f;
	[SerializeField] private EclipsePreset _eclipsePreset;

	/// <summary>
	/// Always succeeds, since every value comes from this asset's own serialized fields.
	/// </summary>
	protected override bool CopySerialized()
	{
		audioFadeDelay = _audioFadeDelay;
		audioFadeDuration = _audioFadeDuration;
		eclipsePreset = _eclipsePreset;

		return true;
	}
}
