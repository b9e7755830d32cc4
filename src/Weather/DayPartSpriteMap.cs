using System;
using UnityEngine;

namespace Weather
{
	/// <summary>
	/// Sprite per day part, set in the inspector as a list of pairs; the lookup map is rebuilt
	/// from the pairs after loading (a later pair with the same day part wins).
	/// </summary>
	[Serializable]
	public class DayPartSpriteMap : AutoKeyValueMap<DayPart, Sprite, DayPartSpriteMap.Pair>, ISerializationCallbackReceiver
	{
		[Serializable]
		public class Pair : IKeyValuePair<DayPart, Sprite>
		{
			[SerializeField]
			private DayPartStableEnum _dayPart = DayPart.Default;

			[SerializeField]
			private Sprite _sprite;

			public DayPart key
			{
				get { return _dayPart; }
			}

			public Sprite value
			{
				get { return _sprite; }
			}
		}

		[SerializeField]
		private Pair[] _pairs = new Pair[0];

		protected override Pair[] items
		{
			get { return _pairs; }
		}

		public void OnBeforeSerialize()
		{
		}

		public void OnAfterDeserialize()
		{
			Populate();
		}
	}
}
