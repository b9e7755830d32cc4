using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Scene component owning a server for its mixer; subclasses switch the mixer's snapshots.
/// </summary>
public class AudioMixerController : MonoBehaviour
{
	[SerializeField]
	protected AudioMixer _mixer;

	private AudioMixerServer _server;

	public AudioMixerServer server
	{
		get { return _server; }
	}

	protected virtual void Awake()
	{
		_server = new AudioMixerServer(_mixer);
	}
}
