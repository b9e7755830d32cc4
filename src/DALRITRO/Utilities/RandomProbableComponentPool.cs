using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Pool of count instances of each prefab; Pop takes a free instance at random, weighted by its
	/// probability.
	/// </summary>
	public class RandomProbableComponentPool<T> : BaseComponentPool<T> where T : Component, IPoolable<T>, IProbable
	{
		public RandomProbableComponentPool(int count, T[] prefabs, Transform root)
			: base(root, null)
		{
			for (int i = 0; i < prefabs.Length; i++)
			{
				this.Instantiate(prefabs[i], count);
			}
		}

		/// <summary>
		/// When every free instance has a zero probability, any of them is taken.
		/// </summary>
		protected override int NextFreeIndex()
		{
			int index = RandomUtility.GetIndexByProbabilities(this._free);
			if (index < 0)
			{
				index = Random.Range(0, this._free.Count);
			}
			return index;
		}
	}
}
