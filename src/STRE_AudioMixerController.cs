/*
 * Switches the game's audio mixer between three snapshots. The inside snapshot is applied at wake,
 * and the outside and player-grab snapshots are applied on request. Every switch uses TransitionTo
 * with 0.01 seconds, so each change is near instant.
 */
using UnityEngine;
using UnityEngine.Audio;

public class STRE_AudioMixerController : AudioMixerController
{
	#region Constants

	private const float kTransitionDuration = 0.01f;

	#endregion
	
	#region Fields

	[SerializeField] private AudioMixerSnapshot _insideSnapshot;
	[SerializeField] private AudioMixerSnapshot _insideOnPlayerGrabSnapshot;
	[SerializeField] private AudioMixerSnapshot _outsideSnapshot;

	#endregion
	
	#region MonoBehaviour

	protected override void Awake()
	{
		base.Awake();
		SetMixerSnapshot(_insideSnapshot);
	}

	#endregion
	
	#region Public

	public void SetOutsideSnapshot()
	{
		SetMixerSnapshot(_outsideSnapshot);
	}

	public void SetPlayerGrabbedSnapshot()
	{
		SetMixerSnapshot(_insideOnPlayerGrabSnapshot);
	}

	private void SetMixerSnapshot(AudioMixerSnapshot snapshot)
	{
		snapshot.TransitionTo(kTransitionDuration);
	}	

	#endregion
}
