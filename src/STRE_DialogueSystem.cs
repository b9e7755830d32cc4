/*
 * Plays the scene's dialogues through one dialogue player and keeps its speakers matched to the
 * hero's location. At wake the player is initialised and given the inside speakers. The component
 * then subscribes to the manager's onLeaveInside event, which swaps those speakers for the outside
 * ones. Named dialogues are picked through the Dialogue enum, and every play stops the running
 * dialogue first.
 */
using UnityEngine;
using UnityEngine.Events;
using DALRITRO.Utilities;

public class STRE_DialogueSystem : MonoBehaviour
{
	#region Enums

	public enum Dialogue
	{
		None,
		Entering,
		Win,
		FailTruth,
		FailLie
	}
	
	#endregion
	
	#region Fields

	[SerializeField] private BaseDialoguePlayer _dialoguePlayer;
	[SerializeField] private STE_DialogueEventContainer _eventContainer;
	[SerializeField] private BaseDialogue _enteringDialogue;
	[SerializeField] private BaseDialogue _winDialogue;
	[SerializeField] private BaseDialogue _failTruthDialogue;
	[SerializeField] private BaseDialogue _failLieDialogue;
	[SerializeField] private Speaker[] _insideSpeakers;
	[SerializeField] private Speaker[] _outsideSpeakers;

	#endregion

	#region MonoBehaviour
	
	private void Awake()
	{
		InitDialoguePlayer();
		Subscribe();
	}

	private void OnDestroy()
	{
		Unsubscribe();
	}
	
	#endregion
	
	#region Speakers

	private void AddInsideSpeakers()
	{
		for (int i = 0; i < _insideSpeakers.Length; i++)
		{
			_dialoguePlayer.AddSpeaker(_insideSpeakers[i]);	
		}
	}

	#endregion
 
	#region Subscription

	private void InitDialoguePlayer()
	{
		_dialoguePlayer.Init();
		AddInsideSpeakers();
	}
	
	private void Subscribe()
	{
		STRE_Manager.I.onLeaveInside += UpdateSpeakers;
	}

	private void Unsubscribe()
	{
		// This check keeps teardown from reaching STRE_Manager.I once the manager is reported
		// destroyed.
		if (UnitySemiSingleton<STRE_Manager>.isDestroyed == false)
		{
			STRE_Manager.I.onLeaveInside -= UpdateSpeakers;
		}
	}

	#endregion

	#region Events

	public void BindConversationEvent(STE_DialogueEventName eventName, UnityAction action)
	{
		// If no event container is assigned, the binding is silently dropped.
		if (null != _eventContainer)
		{
			_eventContainer.Bind(_dialoguePlayer, eventName, action);
		}
	}

	private void UpdateSpeakers()
	{
		// The swap goes by index: each inside speaker is replaced by the outside speaker at the
		// same position, so _outsideSpeakers needs at least as many entries as _insideSpeakers.
		for (int i = 0; i < _insideSpeakers.Length; i++)
		{
			_dialoguePlayer.RemoveSpeaker(_insideSpeakers[i]);
			_dialoguePlayer.AddSpeaker(_outsideSpeakers[i]);
		}
	}

	#endregion
	
	#region Public
	
	public void PlayDialogue(Dialogue type)
	{
		// Dialogue.None has no case, so it plays nothing and leaves any current dialogue running.
		switch(type)
		{
			case Dialogue.Entering:
				PlayDialogue(_enteringDialogue);
				break;
			case Dialogue.Win:
				PlayDialogue(_winDialogue);
				break;
			case Dialogue.FailTruth:
				PlayDialogue(_failTruthDialogue);
				break;
			case Dialogue.FailLie:
				PlayDialogue(_failLieDialogue);
				break;
		}
	}
	
	public void PlayDialogue(BaseDialogue dialogue)
	{
		StopCurrentDialogue();
		_dialoguePlayer.Play(dialogue);
	}
		
	public void StopCurrentDialogue()
	{
		_dialoguePlayer.Stop();
	}

    #endregion
}
