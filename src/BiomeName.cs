/// <summary>
/// Biomes in play order. Callers cast ints 0..8 to it, so the values stay plain; NONE marks no
/// biome.
/// </summary>
public enum BiomeName
{
	NONE = -1,

	NightForest = 0,
	WinterForest,
	GreenForest,
	Steppe,
	RockyMountains,
	KeleCity,
	DustyDesert,
	Swamp,
	Final,
}
