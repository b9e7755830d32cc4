using UnityEngine;

/// <summary>
/// A set of clips of which one is picked at random on each read of randomClip.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Audio/RandomAudioClipContainer")]
public class RandomAudioClipContainer : ScriptableObject
{
	[SerializeField]
	private AudioClip[] _clips = new AudioClip[0];

	/// <summary>
	/// Null when the set is empty.
	/// </summary>
	public AudioClip randomClip
	{
		get
		{
			if (_clips.Length == 0)
			{
				return null;
			}

			return _clips[Random.Range(0, _clips.Length)];
		}
	}
}
