using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Pool of count instances of each prefab; Pop takes a free instance at random.
	/// </summary>
	public class RandomComponentPool<T> : BaseComponentPool<T> where T : Component, IPoolable<T>
	{
		public RandomComponentPool(int count, T[] prefabs, Transform root)
			: base(root, null)
		{
			for (int i = 0; i < prefabs.Length; i++)
			{
				this.Instantiate(prefabs[i], count);
			}
		}

		protected override int NextFreeIndex()
		{
			return Random.Range(0, this._free.Count);
		}
	}
}
