/*
 * Asset that holds the flash variants the sky lightning controller picks from by probability. Each
 * flash has a force curve and random ranges for its duration and for the waits before and after
 * it.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace ALDAREX
{
	[CreateAssetMenu(
		menuName = "ScriptableObjects/Race/Special/ALDAREX/SkyLightningPreset",
		fileName = "SkyLightningPreset"
	)]
	public class ALDAREX_SkyLightningPreset : ScriptableObject
	{
		#region Fields

		[SerializeField] private FlashList _flashes;

		#endregion



		#region Properties

		public Flash[] flashes { get { return _flashes.list; } }

		#endregion



		#region Nested types

		[System.Serializable]
		public struct Flash : IProbable
		{
			/// <summary>
			/// The default curve stays at 0 for its whole length, with 1 s for every time range, so
			/// a new list's only entry gives no visible flash until it is edited.
			/// </summary>
			public static readonly Flash Default = new Flash()
			{
				curve = AnimationCurve.Linear(0, 0, 1, 0),
				duration = new FloatRange(1f, 1f),
				delayBefore = new FloatRange(1f, 1f),
				delayAfter = new FloatRange(1f, 1f),
				_probability = 1f,
			};

			public AnimationCurve curve;
			public FloatRange duration;
			public FloatRange delayBefore;
			public FloatRange delayAfter;

			[SerializeField, NormalizedRange]
			private float _probability;



			public float probability { get { return _probability; } }
		}

		[System.Serializable]
		public class FlashList : CustomPropertyArray<Flash>
		{
			public FlashList()
			{
			    // A new list starts with one Default entry instead of being empty.
			    _list = new Flash[] { Flash.Default };
			}
		}

		#endregion
	}
}
