/*
 * Runtime scene switcher settings that are not serialized; subclasses fill them in CopySerialized.
 */
using System;

public abstract class BaseRaceSceneSwitcherConfig : BasePreset
{
	[NonSerialized] public float audioFadeDelay;
	[NonSerialized] public float audioFadeDuration;
	[NonSerialized] public EclipsePreset eclipsePreset;
}
