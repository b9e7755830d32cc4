using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Pool of count instances of each prefab; Pop takes a free instance at random, and Pop(out) grows the
	/// pool by one of the prefabs, picked at random.
	/// </summary>
	public class RandomComponentPool<T> : BaseComponentPool<T> where T : Component, IPoolable<T>
	{
		private readonly T[] _prefabs;

		public RandomComponentPool(int count, T[] prefabs, Transform root)
			: base(root, null)
		{
			this._prefabs = prefabs;
			for (int i = 0; i < prefabs.Length; i++)
			{
				this.Instantiate(prefabs[i], count);
			}
		}

		protected override int NextFreeIndex()
		{
			return Random.Range(0, this._free.Count);
		}

		protected override T Grow()
		{
			this.Instantiate(this._prefabs[Random.Range(0, this._prefabs.Length)], 1);
			return this.Pop();
		}
	}
}
