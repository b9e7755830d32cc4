/// <summary>
/// Modificators (tools) the car can use. None is 0; NONE is the same value under the name some
/// callers use.
/// </summary>
public enum ModificatorName
{
	None = 0,
	NONE = None,

	Axe,
	Bat,
	Battery,
	Booster,
	Brake,
	Brush,
	Bumper,
	Carrot,
	Flamethrower,
	Gift,
	Juicer,
	Jumper,
	Mushroomer,
	Pick,
	Propeller,
	Salt,
	Sapling,
	Scissors,
	Slam,
	Spray,
	Stormshield,
	Suction,
	SustainedScissors,
}
