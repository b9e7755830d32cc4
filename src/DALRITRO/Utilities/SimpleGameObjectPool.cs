using System.Collections.Generic;
using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Pool of copies of one prefab under a parent. The predicted capacity is made up front and the
	/// pool grows when it runs dry. Pop gives back an active copy at the prefab's local position;
	/// Push deactivates it for reuse.
	/// </summary>
	public class SimpleGameObjectPool
	{
		private readonly GameObject _prefab;
		private readonly Transform _parent;
		private readonly Stack<GameObject> _free;

		public SimpleGameObjectPool(int capacity, GameObject prefab, Transform parent)
		{
			this._prefab = prefab;
			this._parent = parent;
			this._free = new Stack<GameObject>(capacity);

			for (int i = 0; i < capacity; i++)
			{
				this.Push(this.Create());
			}
		}

		public GameObject Pop()
		{
			GameObject item = this._free.Count > 0 ? this._free.Pop() : this.Create();

			Transform itemTransform = item.transform;
			Transform prefabTransform = this._prefab.transform;
			itemTransform.localPosition = prefabTransform.localPosition;
			itemTransform.localRotation = prefabTransform.localRotation;
			itemTransform.localScale = prefabTransform.localScale;

			item.SetActive(true);
			return item;
		}

		public void Push(GameObject item)
		{
			item.SetActive(false);
			this._free.Push(item);
		}

		private GameObject Create()
		{
			return Object.Instantiate(this._prefab, this._parent);
		}
	}
}
