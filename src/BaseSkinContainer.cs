/*
 * Untyped skin asset: reskinnerType names the reskinner class ReskinManager builds for it, and
 * Skin holds the serialized field names.
 */
using UnityEngine;
using System;

public abstract class BaseSkinContainer : ScriptableObject
{
	public abstract class Skin
	{
		public const string kKeyFieldName 		= "key";
		public const string kTextureFieldName 	= "texture";
	}

	public abstract Type reskinnerType { get; }
}
