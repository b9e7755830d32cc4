/*
 * Defines the gameplay options and their JSON form. GameplayData holds the button-icons flag and
 * one difficulty per save slot. Its slot property reads or writes the entry at SaveManager's
 * active slot. GameplaySaveData wraps a Payload that stores difficulties as enum names and
 * converts both ways through implicit operators. It relies on OptionsSaveData for the version
 * check. NullGameplaySaveData serves as its older-version type and accepts any JSON without
 * reading it.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class NullGameplaySaveData : BaseOptionsSaveData
{
	public const int kVersion = -1;

	public override bool Deserialize(string json) => true;
}

[System.Serializable]
public struct GameplayData
{
	[System.Serializable]
	public struct Slot
	{
		public GameDifficulty difficulty;

		public static Slot Default => new Slot
		{
			difficulty = GameDifficulty.Normal
		};
	}

	public bool buttonIcons;
	public Slot[] slots;

	#region Static

	public static GameplayData Default
	{
		get
		{
			// Three slots, each starting at Normal difficulty.
			var slotCount = 3;
			var slots = new Slot[slotCount];
			for (int i = 0; i < slotCount; ++i)
			{
				slots[i] = Slot.Default;
			}

			return new GameplayData
			{
				buttonIcons = true,
				slots = slots
			};
		}
	}

	#endregion

	public Slot slot
	{
		get
		{
			// activeSlotID must lie within slots.Length (3 by default), or the array access
			// throws.
			var index = SaveManager.I.activeSlotID;
			return slots[index];
		}
		set
		{
			var index = SaveManager.I.activeSlotID;
			slots[index] = value;
		}
	}
}

/// <summary>
/// The main purpose of this class is serialization and deserialization of GameplayData to JSON format.
/// </summary>
[System.Serializable]
public class GameplaySaveData : OptionsSaveData<NullGameplaySaveData>
{
	#region Serializable classes

	[System.Serializable]
	struct Slot
	{
		public string difficulty;
	}

	[System.Serializable]
	struct Payload
	{
		public bool buttonIcons;
		public Slot[] slots;

		public static implicit operator Payload(GameplayData source)
		{
			var retVal = new Payload();
			retVal.buttonIcons = source.buttonIcons;

			var slotsCount = source.slots.Length;
			retVal.slots = new Slot[slotsCount];
			for (int i = 0; i < slotsCount; ++i)
			{
				retVal.slots[i] = new Slot
				{
					difficulty = EnumUtility.ToName(source.slots[i].difficulty)
				};
			}

			return retVal;
		}

		public static implicit operator GameplayData(Payload source)
		{
			var retVal = new GameplayData();
			retVal.buttonIcons = source.buttonIcons;

			// The slot count comes from the file. For example, a file with two slots gives two
			// entries.
			var slotsCount = source.slots.Length;
			retVal.slots = new GameplayData.Slot[slotsCount];
			for (int i = 0; i < slotsCount; ++i)
			{
				GameplayData.Slot slot;
				// An unknown or empty name falls back to Normal.
				EnumUtility.TryParse(source.slots[i].difficulty, out slot.difficulty, GameDifficulty.Normal);

				retVal.slots[i] = slot;
			}

			return retVal;
		}
	}

	#endregion

	public const int kVersion = 0;

	[SerializeField]
	Payload _payload;

	protected override int version => kVersion;

	#region Constructors

	public GameplaySaveData()
	{
		// Starts from the defaults, so fields missing from the JSON keep them after the overwrite.
		_payload = GameplayData.Default;
	}

	#endregion

	#region Conversions

	public static implicit operator GameplaySaveData(GameplayData source)
	{
		var retVal = new GameplaySaveData();
		// Goes through Payload's implicit conversion from GameplayData.
		retVal._payload = source;
		return retVal;
	}

	public static implicit operator GameplayData(GameplaySaveData source)
	{
		return source._payload;
	}

	#endregion

	/// <summary>
	/// Reached only when the file's version is below kVersion 0. No data is carried over.
	/// </summary>
	protected override void Update(NullGameplaySaveData prevVersion)
	{
	}
}
