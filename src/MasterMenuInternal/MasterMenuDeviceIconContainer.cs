using System;
using System.Collections.Generic;
using UnityEngine;

namespace MasterMenuInternal
{
	/// <summary>
	/// The device icon shown for each input type on the controls screen; the array gives the
	/// icons in list order.
	/// </summary>
	[CreateAssetMenu(
		menuName = "ScriptableObjects/MasterMenu/MasterMenuDeviceIconContainer",
		fileName = "New_MasterMenuDeviceIconContainer")]
	public class MasterMenuDeviceIconContainer : BaseKeyValueContainer<InputType, Sprite>
	{
		[SerializeField]
		private IconList _icons = new IconList();

		protected override IEqualityComparer<InputType> comparer
		{
			get { return Comparers.InputTypeComparer; }
		}

		/// <summary>
		/// Builds the lookup from the serialized list. If a type appears twice, the last entry wins.
		/// </summary>
		protected override void Populate()
		{
			var count = _icons.list.Length;

			for (int i = 0; i < count; ++i)
			{
				var icon = _icons.list[i];
				_container[icon.type] = icon.sprite;
			}
		}

		[Serializable]
		public class IconList : CustomPropertyArray<Icon>
		{
		}

		[Serializable]
		public class Icon
		{
			public InputType type;
			public Sprite sprite;
		}
	}
}
