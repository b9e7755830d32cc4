/*
 * Preset holding the scale step for waterfall rocks. A step of zero or less is replaced by 1
 * whenever the asset loads or is edited.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Environment/Presets/WaterfallRockPreset", fileName = "WaterfallRockPreset")]
public class WaterfallRockPreset : ScriptableObject
{
	public float scaleStep
	{
		get
		{
			return _scaleStep;
		}
	}

	void OnEnable()
    {
		FixValues();
    }
	
	void OnValidate()
    {
		FixValues();
    }
	
	void FixValues()
    {
        // Replaces zero or negative steps with 1, so scaleStep is always positive.
        if (_scaleStep <= 0f)
        {
			_scaleStep = 1f;
        }
    }

	[SerializeField]
	float _scaleStep = .1f;
}
