using UnityEngine;

/// <summary>
/// Asset wrapping one serialized array property.
/// </summary>
public abstract class CustomArrayContainer<T, A> : ScriptableObject where A : CustomPropertyArray<T>
{
	[SerializeField]
	protected A _list;

	public T[] array
	{
		get { return this._list.list; }
	}

	public int count
	{
		get { return this._list.list.Length; }
	}
}
