/*
 * Root of one photo layout prefab. It gives the background sprite that sizes the render, and
 * passes the photo data to each of its items.
 */
using UnityEngine;

namespace TravelBookInternal
{
	using ContentName = TravelBook.ContentName;
	using ContentNameStableEnum = TravelBook.ContentNameStableEnum;

	/// <summary>
	/// As a key–value pair it is keyed by its content name, with itself as the value, so a
	/// container can look it up by content.
	/// </summary>
	public class TravelBookPhotoSample : MonoBehaviour, IKeyValuePair<ContentName, TravelBookPhotoSample>
	{
		//serialized field =================================================
		[SerializeField] private ContentNameStableEnum _contentName;
		[SerializeField] private SpriteRenderer _backgroundRenderer;
		[SerializeField] private TravelBookPhotoItem[] _items;

		//property ========================================================
		public ContentName contentName { get { return _contentName.value; } }
		public SpriteRenderer backgroundRenderer { get { return _backgroundRenderer; } }

		ContentName IKeyValuePair<ContentName, TravelBookPhotoSample>.key { get { return _contentName.value; } }
		TravelBookPhotoSample IKeyValuePair<ContentName, TravelBookPhotoSample>.value { get { return this; } }

		//method ===========================================================
		public void Init(TravelBookPhotoData data)
		{
			for(int i = 0, size = _items.Length; i < size; ++i)
			{
				// Every item gets the same data and applies its own part of it.
				_items[i].Init(data);
			}
		}
	}
}
