/*
 * Totem obstacle in which one shuffled slot may be taken by the flower part while the flower buds
 * quest is queued and not done. Setup keeps the flower part's index out of the shuffle list.
 * ShuffleParts puts it in on a lucky roll, and StackParts puts the displaced regular index back
 * after the base stacking has run.
 */
using UnityEngine;
using Quests.FlowerBudsInternal;
using Obstacles.TotemInternal;
using DALRITRO.Utilities;

namespace Obstacles
{
	public class FlowerTotemObstacle : BaseTotemObstacle
	{
		/// <summary>
		/// -1 means unset; _shuffledIndex stays -1 while no substitution is pending.
		/// </summary>
		private int _flowerPartIndex = -1;
		private int _usualPartIndex = -1;
		private int _shuffledIndex = -1;

		[Header("Flower")]
		[SerializeField]
		private FlowerTotemPreset _preset;

		[SerializeField]
		private FlowerTotemPart _flowerPart;

		private FlowerBudsManager _manager;

		public override void OnInstantiate()
		{
			base.OnInstantiate();
			CaptureManager();
			InitFlowerPart();
		}

		protected override void SetBasePreset()
		{
			_basePreset = _preset;
		}

		protected override void StackParts()
		{
			base.StackParts();
			RestorShuffleIndices();
		}

		protected override void ShuffleParts()
		{
			base.ShuffleParts();

			if (!_manager.isDone && _manager.isQueued)
			{
				// The chance is itself drawn from the preset's probability range before the roll.
				var lucky = RandomUtility.GetLucky(_preset.flowerPartProbability.Random());

				if (lucky)
				{
					var position = _preset.flowerPartPosition.Random();
					// The fractional position is scaled to the list: with 5 indices and 0.5,
					// round(4 × 0.5) gives slot 2, whose original index is saved before it is
					// overwritten.
					_shuffledIndex = Mathf.RoundToInt((_shuffledIndices.Count - 1) * position);
					_usualPartIndex = _shuffledIndices[_shuffledIndex];
					_shuffledIndices[_shuffledIndex] = _flowerPartIndex;
				}
			}
		}

		private void RestorShuffleIndices()
		{
			if (_shuffledIndex >= 0)
			{
				_shuffledIndices[_shuffledIndex] = _usualPartIndex;
				_shuffledIndex = -1;
			}
		}

		private void CaptureManager()
		{
			_manager = UnitySemiSingleton<FlowerBudsManager>.I;
			// Setup throws when no manager is found.
			ThrowIf.Object.IsNull(_manager, "Mandatory {0} is not found!", typeof(FlowerBudsManager));
		}

		private void InitFlowerPart()
		{
			for (int i = 0, ii = _parts.Length; i < ii; i++)
			{
				if (_parts[i] == _flowerPart)
				{
					_flowerPartIndex = i;
				}
			}

			_shuffledIndices.RemoveBySwap(_flowerPartIndex);
		}
	}
}
