/*
 * Binds a skin enum to its reskinner type K and refills the lookup map through Populate each time
 * the asset is enabled.
 */
using UnityEngine;
using System;

public abstract class SkinContainer<T, K> : BaseSkinContainer<T> where T : Enum where K : AtlasReskinner<T>
{
	public abstract class Skin : BaseSkinContainer.Skin
	{
	    public T key 			= default;
		public Texture2D texture 	= null;
	}

	protected abstract void Populate();
	
	protected virtual void OnEnable()
	{
		Populate();
	}

	public override Type reskinnerType
	{
		get { return typeof(K); }
	}
}
