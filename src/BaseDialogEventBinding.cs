/*
 * Pairs a dialogue event with a UnityEvent; both are set in the inspector and exposed read-only.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class BaseDialogEventBinding
{
	public BaseDialogueEvent @event
	{
		get
		{
			return this._event;
		}
	}

	public UnityEvent action
	{
		get
		{
			return this._action;
		}
	}

	[SerializeField]
	private BaseDialogueEvent _event;

	[SerializeField]
	private UnityEvent _action;
}
