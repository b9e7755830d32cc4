using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The playing of BaseDialoguePlayer. A dialogue starts after its start delay; each phrase goes
/// to the speaker of its name, which talks and shows the line in its speech bubble for the
/// dialogue's auto-skip time. A phrase that carries an event raises the actions bound to it,
/// after the event's delay.
/// </summary>
public partial class BaseDialoguePlayer
{
	/// <summary>
	/// Waits while a dialogue is playing.
	/// </summary>
	public class Wait : CustomYieldInstruction
	{
		private readonly BaseDialoguePlayer _player;

		public Wait(BaseDialoguePlayer player)
		{
			_player = player;
		}

		public override bool keepWaiting
		{
			get { return _player.isPlaying; }
		}
	}

	/// <summary>
	/// How long a phrase stays when its dialogue has no auto-skip time.
	/// </summary>
	private const float kDefaultPhraseDuration = 3f;

	private readonly Dictionary<BaseDialogueEvent, UnityAction> _events = new Dictionary<BaseDialogueEvent, UnityAction>();

	private Wait _wait;
	private Coroutine _playCoroutine;
	private Speaker _currentSpeaker;
	private bool _isPlaying;

	public bool isPlaying { get { return _isPlaying; } }

	/// <summary>
	/// True when nothing is playing, so a new dialogue interrupts nobody.
	/// </summary>
	public virtual bool isAvailable { get { return !_isPlaying; } }

	public Wait wait
	{
		get
		{
			if (null == _wait)
			{
				_wait = new Wait(this);
			}

			return _wait;
		}
	}

	public void BindEvent(BaseDialogueEvent dialogueEvent, UnityAction action)
	{
		UnityAction actions;
		_events.TryGetValue(dialogueEvent, out actions);
		_events[dialogueEvent] = actions + action;
	}

	public void BindEvents(BaseDialogEventBindingList bindings)
	{
		BaseDialogEventBinding[] list = bindings.list;
		for (int i = 0, length = list.Length; i < length; ++i)
		{
			BaseDialogEventBinding binding = list[i];
			BindEvent(binding.@event, binding.action.Invoke);
		}
	}

	/// <summary>
	/// A dialogue playing now is stopped first. A dialogue whose speakers are not all here is not
	/// played.
	/// </summary>
	public virtual void Play(BaseDialogue dialogue)
	{
		Stop();

		if (!HasSpeakers(dialogue))
		{
			LogInsufficientState(dialogue);
			return;
		}

		_isPlaying = true;
		_playCoroutine = StartCoroutine(PlayCoroutine(dialogue));
	}

	public virtual void Stop()
	{
		if (null != _playCoroutine)
		{
			StopCoroutine(_playCoroutine);
			_playCoroutine = null;
		}

		ReleaseSpeaker(false);
		_isPlaying = false;
	}

	/// <summary>
	/// Raised by a dialogue event to keep the rest of the dialogue from being skipped. This player
	/// never skips phrases on input (each phrase stays its auto-skip time), so there is nothing to
	/// keep locked.
	/// </summary>
	public void IgnoreUnlockSkip()
	{
	}

	/// <summary>
	/// Hides the bubble of the speaker talking now; the dialogue goes on.
	/// </summary>
	public void HideSpeechBubble()
	{
		if (null != _currentSpeaker && null != _currentSpeaker.speechBubble)
		{
			_currentSpeaker.speechBubble.Hide(true);
		}
	}

	protected virtual void LogInsufficientState(BaseDialogue dialogue)
	{
		Debug.LogWarning(string.Format("Dialogue '{0}' is not played: not all its speakers are added.", dialogue.name));
	}

	private bool HasSpeakers(BaseDialogue dialogue)
	{
		foreach (SpeakerName speakerName in dialogue.speakers)
		{
			if (null == GetSpeaker(speakerName))
			{
				return false;
			}
		}

		return true;
	}

	private IEnumerator PlayCoroutine(BaseDialogue dialogue)
	{
		bool isIndependent = dialogue.isIndependentUpdate;

		yield return Delay(dialogue.startDelay, isIndependent);

		float duration = dialogue.autoSkipTime > 0f ? dialogue.autoSkipTime : kDefaultPhraseDuration;
		Phrase[] phrases = dialogue.phrases;

		for (int i = 0, length = null != phrases ? phrases.Length : 0; i < length; ++i)
		{
			Phrase phrase = phrases[i];

			Say(GetSpeaker(phrase.speakerName), phrase.localizationKey);

			if (null != phrase.dialogueEvent)
			{
				StartCoroutine(RaiseEventCoroutine(phrase.dialogueEvent, isIndependent));
			}

			yield return Delay(duration, isIndependent);
		}

		ReleaseSpeaker(true);
		_playCoroutine = null;
		_isPlaying = false;
	}

	private void Say(Speaker speaker, string localizationKey)
	{
		if (speaker != _currentSpeaker)
		{
			ReleaseSpeaker(true);
			_currentSpeaker = speaker;
			speaker.Lock();
			speaker.speechBubble.Show(localizationKey);
		}
		else
		{
			speaker.speechBubble.UpdateContent(localizationKey);
		}

		if (null != speaker.audioSource)
		{
			speaker.audioSource.Play();
		}
	}

	private void ReleaseSpeaker(bool smoothly)
	{
		if (null == _currentSpeaker)
		{
			return;
		}

		_currentSpeaker.Unlock();
		if (null != _currentSpeaker.speechBubble)
		{
			_currentSpeaker.speechBubble.Hide(smoothly);
		}

		_currentSpeaker = null;
	}

	private IEnumerator RaiseEventCoroutine(BaseDialogueEvent dialogueEvent, bool isIndependent)
	{
		yield return Delay(dialogueEvent.delay, isIndependent);

		UnityAction actions;
		if (_events.TryGetValue(dialogueEvent, out actions) && null != actions)
		{
			actions();
		}
	}

	private static object Delay(float seconds, bool isIndependent)
	{
		if (seconds <= 0f)
		{
			return null;
		}

		if (isIndependent)
		{
			return new WaitForSecondsRealtime(seconds);
		}

		return new WaitForSeconds(seconds);
	}
}
