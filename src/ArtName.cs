/// <summary>
/// The arts (artefacts) found in the challenges, in biome order; NONE marks no art.
/// </summary>
public enum ArtName
{
	NONE = -1,

	Bell = 0,
	Map,
	Jar,
	Walkman,
	Meteorite,
	Skull,
	Firework,
	MusicBooster,
	CVAK,
	PhotoMode,
}
