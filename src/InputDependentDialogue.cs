/*
 * Picks a dialogue's phrases by the primary player's input device, from a table that each enable
 * rebuilds from the serialized per-device entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/InputDependentDialogue")]
public class InputDependentDialogue : BaseDialogue
{
	public override bool isInputDependent
	{
		get
		{
			return true;
		}
	}

	public override Phrase[] phrases
	{
		get
		{
			Phrase[] result;
			// A device without its own list falls back to the None entry; with neither, null is
			// returned.
			this._phrases.TryGetValue(InputManager.I.primaryPlayerInternal.type, out result);
			if (result == null)
			{
				this._phrases.TryGetValue(InputType.None, out result);
			}
			return result;
		}
	}

	protected override void OnEnable()
	{
		this.FillDictionary();
		base.OnEnable();
	}

	private void FillDictionary()
	{
		int num = this._phraseData.Length;
		this._phrases = new Dictionary<InputType, Phrase[]>(num, Comparers.InputTypeComparer);
		for (int i = 0; i < num; i++)
		{
			InputDependentDialogue.InputDependentPhraseData inputDependentPhraseData = this._phraseData[i];
			// A later entry with the same type, or with an alias such as PC for Keyboard,
			// overwrites the earlier list.
			this._phrases[inputDependentPhraseData.inputType] = inputDependentPhraseData.phrases.list;
		}
	}

	[SerializeField]
	private InputDependentDialogue.InputDependentPhraseData[] _phraseData = new InputDependentDialogue.InputDependentPhraseData[0];

	private Dictionary<InputType, Phrase[]> _phrases;

	[Serializable]
	private class InputDependentPhraseData
	{
		/// <summary>
		/// New entries start as Touch.
		/// </summary>
		public InputType inputType = InputType.Touch;

		public BaseDialogue.PhraseList phrases = new BaseDialogue.PhraseList();
	}
}
