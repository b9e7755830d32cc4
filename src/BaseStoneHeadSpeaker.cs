using UnityEngine;

/// <summary>
/// A stone head that speaks: every line it starts plays its speaking effects, unless it has been
/// told to shut up.
/// </summary>
public class BaseStoneHeadSpeaker : Speaker
{
	[SerializeField]
	protected ParticleSystem	_speakDust;

	private bool				_isShutUp;

	public bool isShutUp { get { return _isShutUp; } }

	public void ShutUp(bool state)
	{
		_isShutUp = state;
	}

	public override void Lock()
	{
		base.Lock();

		if (!_isShutUp)
		{
			PlaySpeakerEffects();
		}
	}

	protected virtual void PlaySpeakerEffects()
	{
		_speakDust.Play();
	}
}
