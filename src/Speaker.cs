using UnityEngine;

/// <summary>
/// A character that says dialogue lines: the dialogue player locks it while it talks, its lines
/// go to its speech bubble and its voice to its audio source.
/// </summary>
public class Speaker : MonoBehaviour
{
	[SerializeField]
	protected SpeakerName				_speakerName;

	[SerializeField]
	protected BaseFlectiveSpeechBubble	_speechBubble;

	[SerializeField]
	protected AudioSource				_audioSource;

	/// <summary>
	/// May be left empty for a speaker without a talk animation.
	/// </summary>
	[SerializeField]
	protected Animator					_animator;

	private static readonly int kIsTalkingBoolHash = Animator.StringToHash("IsTalking");

	private bool		_canPlayTalkAnimation = true;
	protected bool		_isLocked;

	/// <summary>
	/// Which character this is; a dialogue player gives each phrase to the speaker of its name.
	/// </summary>
	public SpeakerName speakerName { get { return _speakerName; } }

	public BaseFlectiveSpeechBubble speechBubble
	{
		get { return _speechBubble; }
		set { _speechBubble = value; }
	}

	public AudioSource audioSource { get { return _audioSource; } }

	/// <summary>
	/// When false the speaker talks without its talk animation.
	/// </summary>
	public bool canPlayTalkAnimation
	{
		get { return _canPlayTalkAnimation; }
		set { _canPlayTalkAnimation = value; }
	}

	public bool isLocked { get { return _isLocked; } }

	/// <summary>
	/// Taken for a line: the speaker starts talking.
	/// </summary>
	public virtual void Lock()
	{
		_isLocked = true;
		SetTalkAnimation(true);
	}

	public virtual void Unlock()
	{
		_isLocked = false;
		SetTalkAnimation(false);
	}

	private void SetTalkAnimation(bool isTalking)
	{
		if (null != _animator && (_canPlayTalkAnimation || !isTalking))
		{
			_animator.SetBool(kIsTalkingBoolHash, isTalking);
		}
	}
}
