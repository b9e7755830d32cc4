/*
 * Asset base for a dialogue event: subclasses give the id, and the delay is serialized.
 */
using UnityEngine;

public abstract class BaseDialogueEvent : ScriptableObject
{
	public abstract int id { get; }

	public float delay
	{
		get
		{
			return this._delay;
		}
	}

	[SerializeField]
	private float _delay;
}
