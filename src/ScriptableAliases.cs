/*
 * Concrete serializable wrappers around StableEnum, one class per game enum type. Each adds an
 * implicit conversion from its enum, so a raw enum value can be assigned wherever the wrapper type
 * is expected. Every conversion creates a new wrapper holding the value. Biome names can also be
 * converted from an int.
 */
using System;
using UnityEngine;


/// <summary>
/// A non-generic subclass gives each enum a named type for serialized fields.
/// </summary>
[Serializable]
public class SystemLanguageStableEnum : StableEnum<SystemLanguage> 
{
	/// <summary>
	/// For example, assigning SystemLanguage.English to a field of this type wraps it in a fresh
	/// instance.
	/// </summary>
	public static implicit operator SystemLanguageStableEnum(SystemLanguage value)
	{
		return new SystemLanguageStableEnum{ _value = value };
	}
}


[Serializable]
public class ZoneNameStableEnum : StableEnum<ZoneName>
{
	public static implicit operator ZoneNameStableEnum(ZoneName value)
	{
		return new ZoneNameStableEnum{ _value = value };
	}
}


[Serializable]
public class SurfaceTypeStableEnum : StableEnum<SurfaceType>
{
	public static implicit operator SurfaceTypeStableEnum(SurfaceType value)
	{
		return new SurfaceTypeStableEnum{ _value = value };
	}
}

[Serializable]
public class SurfaceParticlesTypeStableEnum : StableEnum<SurfaceParticlesType>
{
	public static implicit operator SurfaceParticlesTypeStableEnum(SurfaceParticlesType value)
	{
		return new SurfaceParticlesTypeStableEnum{ _value = value };
	}
}


[Serializable]
public class UsualObstacleTypeStableEnum : StableEnum<UsualObstacleType>
{
	public static implicit operator UsualObstacleTypeStableEnum(UsualObstacleType value)
	{
		return new UsualObstacleTypeStableEnum{ _value = value };
	}
}


[Serializable]
public class DamagerTypeStableEnum : StableEnum<DamagerType>
{
	public static implicit operator DamagerTypeStableEnum(DamagerType value)
	{
		return new DamagerTypeStableEnum{ _value = value };
	}
}


[Serializable]
public class SceneNameStableEnum : StableEnum<SceneName> 
{
	public static implicit operator SceneNameStableEnum(SceneName value)
	{
		return new SceneNameStableEnum{ _value = value };
	}
}


[Serializable]
public class SceneTypeStableEnum : StableEnum<SceneType> 
{
	public static implicit operator SceneTypeStableEnum(SceneType value)
	{
		return new SceneTypeStableEnum{ _value = value };
	}
}


[Serializable]
public class BiomeNameStableEnum : StableEnum<BiomeName> 
{
	public static implicit operator BiomeNameStableEnum(BiomeName value)
	{
		return new BiomeNameStableEnum{ _value = value };
	}

	/// <summary>
	/// The int is cast without a range check, so a number with no matching BiomeName still yields a
	/// wrapper holding that raw value.
	/// </summary>
	public static implicit operator BiomeNameStableEnum(int value)
	{
		return new BiomeNameStableEnum{ _value = (BiomeName)value };
	}
}


[Serializable]
public class ModificatorNameStableEnum : StableEnum<ModificatorName>
{
	public static implicit operator ModificatorNameStableEnum(ModificatorName value)
	{
		return new ModificatorNameStableEnum{ _value = value };
	}
}


[Serializable]
public class StepLocationStableEnum : StableEnum<StepLocation>
{
	public static implicit operator StepLocationStableEnum(StepLocation value)
	{
		return new StepLocationStableEnum{ _value = value };
	}
}


[Serializable]
public class ArtNameStableEnum : StableEnum<ArtName>
{
	public static implicit operator ArtNameStableEnum(ArtName value)
	{
		return new ArtNameStableEnum{ _value = value };
	}
}


[Serializable]
public class SpeakerNameStableEnum : StableEnum<SpeakerName>
{
	public static implicit operator SpeakerNameStableEnum(SpeakerName value)
	{
		return new SpeakerNameStableEnum{ _value = value };
	}
}


[Serializable]
public class InputTypeStableEnum : StableEnum<InputType>
{
	public static implicit operator InputTypeStableEnum(InputType value)
	{
		return new InputTypeStableEnum{ _value = value };
	}
}


[Serializable]
public class GameDifficultyStableEnum : StableEnum<GameDifficulty>
{
	public static implicit operator GameDifficultyStableEnum(GameDifficulty value)
	{
		return new GameDifficultyStableEnum{ _value = value };
	}
}


[Serializable]
public class EffectsLevelStableEnum : StableEnum<EffectsLevel>
{
	public static implicit operator EffectsLevelStableEnum(EffectsLevel value)
	{
		return new EffectsLevelStableEnum{ _value = value };
	}
}
