/*
 * Holds a serializable stable wrapper for SnowfaceType and a helper that maps each snowface type
 * to a hashed animator trigger. The hashes are computed once, by the static field initializers,
 * before the helper is first used. A type with no mapping returns kFailTriggerHash, int.MinValue,
 * which SnowfaceController compares against so it can skip the splat.
 */
using System;
using BitStrap;
using UnityEngine;

[Serializable]
public class SnowfaceTypeStableEnum : StableEnum<SnowfaceType>
{
	/// <summary>
	/// Lets a plain SnowfaceType be assigned where the wrapper is expected.
	/// </summary>
	public static implicit operator SnowfaceTypeStableEnum(SnowfaceType value)
	{
		return new SnowfaceTypeStableEnum { _value = value };
	}
}

public class SnowfaceHelper
{
	public static readonly int			kFailTriggerHash = int.MinValue;



	/// <summary>
	/// For example, Wood returns the hash of "Wood", while any type missing from this switch
	/// returns kFailTriggerHash. A new SnowfaceType needs its own case and hash here, or Splat will
	/// ignore it.
	/// </summary>
	public static int			GetAnimTriggerHash(SnowfaceType snowface)
	{
		switch (snowface)
		{
			case SnowfaceType.SnowDark:
			{
				return kSnowDarkTriggerHash;
			}
			case SnowfaceType.SnowLight:
			{
				return kSnowLightTriggerHash;
			}
			case SnowfaceType.Wood:
			{
				return kWoodTriggerHash;
			}
			case SnowfaceType.Bug:
			{
				return kBugTriggerHash;
			}
			case SnowfaceType.Toxic:
			{
				return kToxicTriggerHash;
			}
			case SnowfaceType.Vegetables:
			{
				return kVegetablesTriggerHash;
			}
			case SnowfaceType.Oil:
			{
				return kOilTriggerHash;
			}
			case SnowfaceType.Red:
			{
				return kRedTriggerHash;
			}
			case SnowfaceType.Gum:
			{
				return kGumTriggerHash;
			}
			default:
			{
				return kFailTriggerHash;
			}
		}
	}



	//
	// animator params
	//

	private static readonly int			kSnowDarkTriggerHash		= Animator.StringToHash("SnowDark");
	private static readonly int			kSnowLightTriggerHash		= Animator.StringToHash("SnowLight");
	private static readonly int			kWoodTriggerHash			= Animator.StringToHash("Wood");
	private static readonly int			kBugTriggerHash				= Animator.StringToHash("Bug");
	private static readonly int			kToxicTriggerHash			= Animator.StringToHash("Toxic");
	private static readonly int			kVegetablesTriggerHash		= Animator.StringToHash("Vegetables");
	private static readonly int			kOilTriggerHash				= Animator.StringToHash("Oil");
	private static readonly int			kRedTriggerHash				= Animator.StringToHash("Red");
	private static readonly int			kGumTriggerHash				= Animator.StringToHash("Gum");
}
