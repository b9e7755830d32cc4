/*
 * Lets special quest presets author their mod-per-step ratio as a mod count over a step count,
 * replacing the base default.
 */
using System;
using UnityEngine;

public abstract class BaseSpecialQuestPreset : QuestPreset
{
	[Serializable]
	public struct ModPerStepRatio
	{
		[SerializeField]
		private int _modCount;

		[SerializeField]
		private int _stepCount;

		/// <summary>
		/// The cast makes this float division: 3 mods over 2 steps gives 1.5, where integer
		/// division would give 1.
		/// </summary>
		public float ratio => (float)_modCount / _stepCount;
	}

	[SerializeField]
	private ModPerStepRatio _modPerStepRatio = new ModPerStepRatio();

	public override float modPerStepRatio => _modPerStepRatio.ratio;
}
