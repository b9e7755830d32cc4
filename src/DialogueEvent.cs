/*
 * Base for dialogue event assets, each named by an enum value set in the inspector.
 */
using System;
using UnityEngine;

public abstract class DialogueEvent<T> : BaseDialogueEvent where T : struct, IFormattable, IConvertible, IComparable
{
	public T eventName
	{
		get
		{
			return this._eventName;
		}
	}

	[SerializeField]
	protected T _eventName;
}
