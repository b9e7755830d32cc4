/*
 * Holds the model and target textures and a map from skin enum values to skin textures. Subclasses
 * fill the map, and TryGet hands each lookup to DictionaryUtility.TryGetValue, writing any hit
 * into result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DALRITRO.Utilities;

public abstract class BaseSkinContainer<T> : BaseSkinContainer where T : Enum
{
	[SerializeField]
	protected Texture2D				_model 		= null;

	[SerializeField]
	protected Texture2D				_target		= null;

	protected Dictionary<T, Texture2D>	_container;

	public Texture2D model
	{
		get { return _model; }
	}

	public Texture2D target
	{
		get { return _target; }
	}

	public BaseSkinContainer()
	{
		_container = new Dictionary<T, Texture2D>(EqualityComparer<T>.Default);
	}

	public bool TryGet(T key, ref Texture2D result)
	{
		return DictionaryUtility.TryGetValue(_container, key, ref result);
	}
}
