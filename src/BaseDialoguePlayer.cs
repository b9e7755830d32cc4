using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays dialogues through the speakers added to it; Init must run before speakers are added.
/// </summary>
public class BaseDialoguePlayer : MonoBehaviour
{
	protected List<Speaker>		_speakers;

	/// <summary>
	/// Runs once; later calls keep the speakers already added.
	/// </summary>
	public void Init()
	{
		if (null == _speakers)
		{
			_speakers = new List<Speaker>();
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
}
