/*
 * Sprite box with snowdrift types that chooses its snowface type once per instantiation from the
 * current scene's biome: light snow in WinterForest, dark snow anywhere else.
 */
using Race.Obstacles;
using UnityEngine;

/// <summary>
/// Attached to "SnowdriftObstacle".
/// </summary>
public class SnowdriftObstacle : SpriteBoxObstacle, ISnowfaceExciter
{
	private			SnowfaceType		_snowfaceType;

	public override UsualObstacleType	type { get { return UsualObstacleType.Snowdrift; } }
	public override DamagerType			damagerType { get { return DamagerType.Snowdrift; } }
	public			SnowfaceType		snowfaceType { get { return _snowfaceType; } }

	public override void	OnInstantiate()
	{
		base.OnInstantiate();
		SetSnowfaceType();
	}

	private void SetSnowfaceType()
	{
		// Runs in OnInstantiate, not OnSpawn, so a pooled instance keeps the type of the scene it
		// was created in.
		var biome = BiomeHelper.GetBiomeName(SceneLoadManager.I.currentSceneName);
		if (biome == BiomeName.WinterForest)
		{
			_snowfaceType = SnowfaceType.SnowLight;
		}
		else
		{
			_snowfaceType = SnowfaceType.SnowDark;
		}
	}
}
