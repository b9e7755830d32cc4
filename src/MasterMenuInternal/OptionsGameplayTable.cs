using UnityEngine;

namespace MasterMenuInternal
{
	/// <summary>
	/// Options table of the gameplay, the options slider's first: the active slot's difficulty
	/// steps between its values (the row's previous and next buttons call the table) and is saved
	/// through OptionsManager.
	/// </summary>
	public class OptionsGameplayTable : BaseOptionsTable
	{
		public override Name name { get { return Name.OptionsGameplay; } }

		public void PreviousDifficulty()
		{
			SetDifficulty(GameDifficulty.Normal);
		}

		public void NextDifficulty()
		{
			SetDifficulty(GameDifficulty.Hard);
		}

		void SetDifficulty(GameDifficulty difficulty)
		{
			GameplayData gameplay = OptionsManager.I.gameplay;
			GameplayData.Slot slot = gameplay.slot;
			slot.difficulty = difficulty;
			gameplay.slot = slot;
			OptionsManager.I.Save(gameplay);
		}
	}
}
