/*
 * Keeps one static list per item type T. Items stay registered until Clear, and Hide passes
 * fromMoment to each of them in registration order. Registering the same item twice makes Hide
 * call it twice.
 */
using System.Collections.Generic;

public static class HideableHelper<T>
		where T : IHideableItem
{
	/// <summary>
	/// This is only the starting capacity; the list grows past it.
	/// </summary>
	private const int		kEstimatedCount = 512;
	private static List<T>	_hideables;



	static HideableHelper()
	{
		_hideables = new List<T>(kEstimatedCount);
	}



	public static void	Register(T item)
	{
		_hideables.Add(item);
	}

	public static void	Clear()
	{
		_hideables.Clear();
	}

	public static void	Hide(float fromMoment = 0f)
	{
		foreach (var item in _hideables)
		{
			item.Hide(fromMoment);
		}
	}
}
