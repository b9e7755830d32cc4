using System;
using UnityEngine;

/// <summary>
/// One line of a dialogue: who says it, the localization key of its text, and an optional event
/// raised when the line starts.
/// </summary>
[Serializable]
public class Phrase
{
	[SerializeField]
	private SpeakerNameStableEnum _speakerName;

	[SerializeField, LocalizationKey]
	private string _localizationKey;

	[SerializeField, Optional]
	private BaseDialogueEvent _event;

	public SpeakerName speakerName
	{
		get { return this._speakerName.value; }
	}

	public string localizationKey
	{
		get { return this._localizationKey; }
	}

	public BaseDialogueEvent dialogueEvent
	{
		get { return this._event; }
	}
}
