/*
 * Asset base for a dialogue whose subclass supplies the phrases. Each time the asset is enabled,
 * the set of speaker names used by those phrases is rebuilt. The speaker set therefore reflects
 * the phrases as of the last enable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseDialogue : ScriptableObject
{
	public HashSet<SpeakerName> speakers
	{
		get
		{
			return this._speakers;
		}
	}

	protected virtual void OnEnable()
	{
		this.CaptureSpeakers();
	}

	private void CaptureSpeakers()
	{
		// Built with SpeakerNameComparer, so a name used by several phrases is kept once.
		this._speakers = new HashSet<SpeakerName>(Comparers.SpeakerNameComparer);
		Phrase[] phrases = this.phrases;
		int i = 0;
		// Null phrases leave the speaker set empty.
		int num = (phrases != null) ? phrases.Length : 0;
		while (i < num)
		{
			this._speakers.Add(phrases[i].speakerName);
			i++;
		}
	}

	public float startDelay
	{
		get
		{
			// Each read draws a new value from the range, so two reads may differ.
			return this._startDelayRange.Random();
		}
	}

	public float autoSkipTime
	{
		get
		{
			return this._autoSkipTime;
		}
	}

	public bool isIndependentUpdate
	{
		get
		{
			return this._isIndependentUpdate;
		}
	}

	public static explicit operator bool(BaseDialogue dialogue)
	{
		return null != dialogue;
	}

	public abstract bool isInputDependent { get; }

	public abstract Phrase[] phrases { get; }

	private HashSet<SpeakerName> _speakers;

	[SerializeField]
	private FloatRange _startDelayRange;

	[SerializeField]
	private float _autoSkipTime;

	[SerializeField]
	private bool _isIndependentUpdate;

	[Serializable]
	public class PhraseList : CustomPropertyArray<Phrase>
	{
	}
}
