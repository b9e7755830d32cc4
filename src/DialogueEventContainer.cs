/*
 * Maps enum event names to dialogue event assets so that a dialogue player can bind actions to
 * them by name. The map is filled from _events each time the asset is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Events;

public abstract class DialogueEventContainer<T, E> : BaseDialogueEventContainer where T : struct, IFormattable, IConvertible, IComparable where E : DialogueEvent<T>
{
	public int count
	{
		get
		{
			return this._container.Count;
		}
	}

	public BaseDialogueEvent[] array
	{
		get
		{
			return Enumerable.ToArray<BaseDialogueEvent>(this._container.Values);
		}
	}

	/// <summary>
	/// Returns null when no event has this name.
	/// </summary>
	public BaseDialogueEvent this[T key]
	{
		get
		{
			BaseDialogueEvent result;
			this._container.TryGetValue(key, out result);
			return result;
		}
	}

	public bool TryGet(T key, ref BaseDialogueEvent result)
	{
		return DictionaryUtility.TryGetValue<T, BaseDialogueEvent>(this._container, key, ref result);
	}

	protected virtual IEqualityComparer<T> comparer
	{
		get
		{
			return EqualityComparer<T>.Default;
		}
	}

	protected DialogueEventContainer()
	{
		// The dictionary uses the comparer property, so a subclass can supply its own key
		// equality.
		this._container = new Dictionary<T, BaseDialogueEvent>(this.comparer);
	}

	protected virtual void OnEnable()
	{
		this.Populate();
	}

	public void Bind(BaseDialoguePlayer player, T id, UnityAction unityAction)
	{
		BaseDialogueEvent action;
		// An unknown id binds nothing and reports no error.
		if (this._container.TryGetValue(id, out action))
		{
			player.BindEvent(action, unityAction);
		}
	}

	protected virtual void Populate()
	{
		int i = 0;
		int num = this._events.Length;
		while (i < num)
		{
			E e = this._events[i];
			T eventName = e.eventName;
			// When two events share a name, the later one in _events replaces the earlier.
			this._container[eventName] = e;
			i++;
		}
	}

	private readonly Dictionary<T, BaseDialogueEvent> _container;

	[SerializeField]
	private E[] _events = new E[0];
}
