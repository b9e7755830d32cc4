/*
 * Serializable record of the player's item progress: money, the shop open-order counter, and
 * tools, gears, looks and arts keyed by id, car name, skin name and art name. At runtime money is
 * held as IntData and copied to and from the plain _money field around Unity serialization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Items;
using Obfuscated;
using Obfuscated.Class;

[Serializable]
public class ItemStorage : ISerializationCallbackReceiver {
	public const int kDefaultMoneyAmount = 100;
	public const int kDefaultShopItemOpenOrder = 0;

	/// <summary>
	/// The field Unity writes; it is refreshed from money only in OnBeforeSerialize.
	/// </summary>
	[SerializeField] private int _money;

	/// <summary>
	/// Next order number for an item opened in the shop; ItemServer reads and increments it.
	/// </summary>
	public int shopItemOpenOrder;

	public ToolItems tools;
	public GearItems gears;
	public LookItems looks;
	public ArtItems arts;

	/// <summary>
	/// Not serialized itself, so OnAfterDeserialize restores it from _money.
	/// </summary>
	[NonSerialized] public IntData money;

	public ItemStorage() {
		money = kDefaultMoneyAmount;
		shopItemOpenOrder = kDefaultShopItemOpenOrder;

		tools = new ToolItems();
		gears = new GearItems(Comparers.CarNameComparer);
		looks = new LookItems(Comparers.ChuSkinComparer);
		arts = new ArtItems(Comparers.ArtNameComparer);
	}

	void ISerializationCallbackReceiver.OnBeforeSerialize() {
		_money = money;
	}

	void ISerializationCallbackReceiver.OnAfterDeserialize() {
		money = _money;
	}

	/// <summary>
	/// Concrete subclasses with nested Pair types give the generic dictionaries a serializable
	/// form; tools use the default int comparer.
	/// </summary>
	[Serializable]
	public class ToolItems : SerializableDictionary<int, ToolItem, ToolItems.Pair> {
		[Serializable]
		public class Pair : BasePair { }
	}

	[Serializable]
	public class LookItems : SerializableDictionary<ChuSkinName, LookItem, LookItems.Pair> {
		public LookItems(IEqualityComparer<ChuSkinName> comparer) : base(comparer) { }

		[Serializable]
		public class Pair : BasePair { }
	}

	[Serializable]
	public class GearItems : SerializableDictionary<CarName, GearItem, GearItems.Pair> {
		public GearItems(IEqualityComparer<CarName> comparer) : base(comparer) { }

		[Serializable]
		public class Pair : BasePair { }
	}

	[Serializable]
	public class ArtItems : SerializableDictionary<ArtName, ArtItem, ArtItems.Pair> {
		public ArtItems(IEqualityComparer<ArtName> comparer) : base(comparer) { }

		[Serializable]
		public class Pair : BasePair { }
	}
}
