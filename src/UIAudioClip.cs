using System;
using UnityEngine;

/// <summary>
/// An interface sound: a clip and the volume it plays at through the UI audio receiver.
/// </summary>
[Serializable]
public class UIAudioClip
{
	[SerializeField]
	private AudioClip _clip;

	[SerializeField]
	private float _volume = 1f;

	public AudioClip clip
	{
		get { return _clip; }
	}

	public float volume
	{
		get { return _volume; }
	}

	public void Play()
	{
		GameUIAudioReceiver.I.Play(this);
	}
}
