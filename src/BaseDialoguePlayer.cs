using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays dialogues through the speakers added to it; Init must run before speakers are added.
/// The playing itself is in BaseDialoguePlayer.Playing.cs.
/// </summary>
public partial class BaseDialoguePlayer : MonoBehaviour
{
	[SerializeField]
	protected List<Speaker>		_speakers;

	/// <summary>
	/// The scene's actions of the dialogue events its dialogues raise (a dialogue asset cannot name scene objects).
	/// </summary>
	[SerializeField, Optional]
	private BaseDialogEventBindingList _eventBindings;

	private bool _areBindingsBound;

	/// <summary>
	/// Adds the speakers placed under the player to those the scene lists (later calls keep the speakers already added) and
	/// binds the scene's event actions, once.
	/// </summary>
	public void Init()
	{
		if (null == _speakers)
		{
			_speakers = new List<Speaker>();
		}

		foreach (Speaker speaker in GetComponentsInChildren<Speaker>(true))
		{
			AddSpeaker(speaker);
		}

		if (null != _eventBindings && !_areBindingsBound)
		{
			_areBindingsBound = true;
			BindEvents(_eventBindings);
		}
	}

	/// <summary>
	/// A speaker added twice is kept once.
	/// </summary>
	public void AddSpeaker(Speaker speaker)
	{
		if (!_speakers.Contains(speaker))
		{
			_speakers.Add(speaker);
		}
	}

	public void RemoveSpeaker(Speaker speaker)
	{
		_speakers.Remove(speaker);
	}

	/// <summary>
	/// Null when no speaker of that name was added.
	/// </summary>
	public Speaker GetSpeaker(SpeakerName speakerName)
	{
		for (int i = 0, count = _speakers.Count; i < count; ++i)
		{
			Speaker speaker = _speakers[i];
			if (speaker.speakerName == speakerName)
			{
				return speaker;
			}
		}

		return null;
	}
}
