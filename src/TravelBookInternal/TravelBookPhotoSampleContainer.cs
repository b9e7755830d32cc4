/*
 * Asset that keeps the list of photo sample prefabs and serves them by content name to the render
 * worker.
 */
using System.Collections.Generic;

using UnityEngine;

using DALRITRO.Collections;

namespace TravelBookInternal
{
	using ContentName = TravelBook.ContentName;

	[CreateAssetMenu(menuName = "ScriptableObjects/TravelBookPhotoSampleContainer")]
	public class TravelBookPhotoSampleContainer : AutoKeyValueContainer<ContentName, TravelBookPhotoSample, TravelBookPhotoSample>
	{
		/// <summary>
		/// Serializable wrapper so the sample array can be edited as an asset field.
		/// </summary>
		[System.Serializable]
		public class Items : CustomPropertyArray<TravelBookPhotoSample>
		{

		}

		//serialized field =================================================
		[SerializeField] private Items _items = new Items();

		//property =========================================================
		public override TravelBookPhotoSample[] array { get { return _items.list; } }
		/// <summary>
		/// The base container builds its lookup from this list, using each sample's content name as
		/// the key.
		/// </summary>
		protected override IList<TravelBookPhotoSample> items { get { return _items.list; } }

		/// <summary>
		/// Keys are compared with the travel-book content name comparer.
		/// </summary>
		protected override IEqualityComparer<ContentName> comparer { get { return (IEqualityComparer<ContentName>)Comparers.TravelBookContentNameComparer; } }
	}
}
